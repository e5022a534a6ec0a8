/*
 * Abstract base for entities identified by an integer Id. Equals converts its argument with "as",
 * so any object that is not a BaseEntity reaches Equals(BaseEntity) as null: equal when it is the
 * same object, or of the same type with the same non-zero Id.
 */
using Elsaria.Core;
using System.Diagnostics;

namespace App.Messaging
{
    public abstract partial class BaseEntity
    {
        #region Fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        #endregion
        #region Constructors
        protected BaseEntity()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Defaults to 0 until assigned.
        /// </summary>
        public virtual int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        #endregion
        #region Methods
        public override bool Equals(object obj)
        {
            return Equals(obj as BaseEntity);
        }

        public virtual bool Equals(BaseEntity other)
        {
            return other != null && (ReferenceEquals(this, other) || (GetType() == other.GetType() && Id != 0 && Id == other.Id));
        }
        #endregion
    }
}
