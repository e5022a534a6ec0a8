namespace App.Publishing
{
	using App.Messaging;

	/// <summary>
	/// Holds a reference to an entity.
	/// </summary>
	internal sealed class EntityReference<T>
		where T : BaseEntity
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="EntityReference{T}" /> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public EntityReference(T entity)
		{
			this.Entity = entity;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Gets or sets the entity.
		/// </summary>
		/// <value>The entity.</value>
		public T Entity
		{
			get;
			private set;
		}


		#endregion

	}


}
