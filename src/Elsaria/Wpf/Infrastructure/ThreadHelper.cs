/*
 * Keeps a single assembly-wide list of Task objects, created once when the class is first used.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Elsaria.Wpf.Infrastructure
{
    public static class ThreadHelper
    {
        internal static readonly List<Task> PendingTasks = new List<Task>();
    }
}
