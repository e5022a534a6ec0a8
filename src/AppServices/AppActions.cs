using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Elsaria.Core.Infrastructure;
using Elsaria.Wpf.ListInfos;
using Paths;

namespace AppServices
{
    /// <summary>
    /// The app's shared actions: engine start, lifetimes, folders, and (in the partial files beside this one)
    /// navigation, UI dispatch, guarded runs, analytics and the areas' helpers.
    /// </summary>
    public static partial class AppActions
    {
    }
}
