namespace Privovex.Market.Views
{
    /// <summary>
    /// 成交明细（DataContext 为 MarketDetailViewModel）
    /// </summary>
    public partial class DealStreamControl
    {
        public DealStreamControl()
        {
            InitializeComponent();
        }
    }
}
