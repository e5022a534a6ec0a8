namespace App.Publishing
{
	using App.Messaging;

	/// <summary>
	/// Wraps an entity.
	/// </summary>
	internal sealed class EntityWrapper<T>
	  where T : BaseEntity
	{
		#region Constructor


		/// <summary>
		/// Initializes a new instance of the <see cref="EntityWrapper{T}" /> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public EntityWrapper(T entity)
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
