/*
 * Hosts a popup view. The Popup passed to the constructor goes to BaseUserControl, and
 * GetDataContext supplies a new PopupViewModel on each call as the control's data context.
 */
using Elsaria.Wpf.Infrastructure;
using Elsaria.Core.Domain.Startup;
using App.Remote;
using Api.Methods;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Markup;
using Commanding;

namespace Elsaria.Wpf.UserControls
{
    public sealed partial class PopupUserControl : BaseUserControl, IComponentConnector
    {
        public PopupUserControl(Popup popup)
            : base(popup)
        {
            this.InitializeComponent();
        }

        protected override ViewModelBase GetDataContext()
        {
            return new PopupViewModel();
        }
    }
}
