/*
 * Base for view models. It raises PropertyChanged by property name for bindings, and Dispose hands
 * over to an overridable OnDispose hook that does nothing by default.
 */
using System;
using System.ComponentModel;

namespace Privovex.Utilities.Common
{
    /// <summary>
    /// 界面模型的基类
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged, IDisposable
    {
        private string displayName;

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
            set
            {
                // Assigning the same name again raises no notification.
                if (displayName != value)
                {
                    displayName = value;
                    OnPropertyChanged("DisplayName");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Reading the event into a local first means a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// 释放订阅等资源
        /// </summary>
        protected virtual void OnDispose()
        {
        }
    }
}
