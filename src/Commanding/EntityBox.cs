using App.Messaging;

namespace Commanding
{
	/// <summary>
	/// Boxes an entity.
	/// </summary>
	internal sealed class EntityBox<T>
	  where T : BaseEntity
	{
		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="EntityBox{T}" /> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public EntityBox(T entity)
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
