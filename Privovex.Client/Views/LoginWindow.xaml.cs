using System.Collections.Generic;
using Privovex.Authentication;
using Privovex.Models.EventArg;

namespace Privovex.Client.Views
{
    /// <summary>
    /// 登录、注册、找回密码三个视图之间按 NavigateHandler 切换
    /// </summary>
    public partial class LoginWindow
    {
        private readonly Dictionary<NavigateViewType, AuthenticateBase> views = new Dictionary<NavigateViewType, AuthenticateBase>();

        public LoginWindow()
        {
            InitializeComponent();
            foreach (var view in new AuthenticateBase[] { new LoginControl(), new RegisterControl(), new FindPasswordControl() })
            {
                view.NavigateHandler += OnNavigate;
                views[view.ViewType] = view;
            }

            ShowView(NavigateViewType.登录, null);
        }

        private void OnNavigate(object sender, GenericEventArgs<NavigateViewType, object> e)
        {
            ShowView(e.Data1, e.Data2);
        }

        private void ShowView(NavigateViewType viewType, object data)
        {
            var view = views[viewType];
            view.Init(data);
            ViewHost.Content = view;
        }
    }
}
