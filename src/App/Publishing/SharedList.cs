/*
 * Shared list per element type, stored in SingletonHolder<IList<T>>. The static constructor puts
 * an empty List<T> in that slot the first time SharedList<T> is used. Reading
 * SingletonHolder<IList<T>>.Instance directly before then returns null.
 */
using System.Collections.Generic;
namespace App.Publishing
{
    internal sealed class SharedList<T> : Paths.SingletonHolder<System.Collections.Generic.IList<T>>
    {
        static SharedList()
        {
            Paths.SingletonHolder<System.Collections.Generic.IList<T>>.Instance = new System.Collections.Generic.List<T>();
        }
        public static System.Collections.Generic.IList<T> Instance
        {
            get
            {
                return Paths.SingletonHolder<System.Collections.Generic.IList<T>>.Instance;
            }
        }
    }
}
