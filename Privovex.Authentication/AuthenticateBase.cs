/*
 * Base for the authentication views: a 400 by 350 UserControl that asks its host to switch views
 * by raising NavigateHandler through OnNavigate with a target view type and data, and receives
 * data through Init, which does nothing unless overridden.
 */
using System;
using Privovex.Models.EventArg;
using System.Windows.Controls;

namespace Privovex.Authentication
{
    public class AuthenticateBase : UserControl
    {
        public AuthenticateBase()
        {
            Width = 400;
            Height = 350;
        }

        public NavigateViewType ViewType { get; set; }

        public event EventHandler<GenericEventArgs<NavigateViewType, object>> NavigateHandler;
        protected virtual void OnNavigate(GenericEventArgs<NavigateViewType, object> e)
        {
            if (null != NavigateHandler)
            {
                NavigateHandler(this, e);
            }
        }

        public virtual void Init(object data)
        {

        }
    }
}
