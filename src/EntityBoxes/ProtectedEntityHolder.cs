using App.Messaging;

namespace EntityBoxes
{
	/// <summary>
	/// Holds an entity.
	/// </summary>
	internal sealed class ProtectedEntityHolder<T>
        where T : BaseEntity
    {
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="ProtectedEntityHolder{T}" /> class.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public ProtectedEntityHolder(T entity)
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
            protected set;
        }
		#endregion
	}
}
