using System.Configuration;

namespace Privovex.DataApi
{
    /// <summary>
    /// Command numbers sent as the CMDId form field of every request. Each value must match the
    /// number the server assigns to that command. Renaming a constant is harmless, but changing a
    /// value changes which server operation runs. Most values in a region share their leading three
    /// digits: 116 for account and bank card, 141 for forecasts, 136 for rooms and programmes, 171
    /// for wealth plans and withdrawals, 181 for messages, and 191 or 192 for fixed data.
    /// GetServerConfig is posted by SystemServices.GetServerList to RequestServerAddress, not to
    /// SysVersionConfig, and it sends no token. SysVersionConfig is a plain mutable static field,
    /// not a constant, and it is null until the host assigns it. HttpHelper.PostData(int, string)
    /// uses it as the target URL and throws while it is null or empty.
    /// </summary>
    public static class ApiDefines
    {
        #region 用户账户关联
        /// <summary>
        /// 检查账户可用性，0成功，1失败
        /// </summary>
        public const int VerifyAccount = 116003;
        /// <summary>
        /// 申请获取验证码
        /// </summary>
        public const int GetIdentificationCode = 116004;
        /// <summary>
        /// 验证码校验
        /// </summary>
        public const int VerifyIdentificationCode = 116005;
        /// <summary>
        /// 提交账户基本信息, 成功返回token
        /// </summary>
        public const int SubmitAccountInfo = 116007;
        /// <summary>
        /// 用户登录
        /// </summary>
        public const int UserLogin = 116008;
        /// <summary>
        /// 用户退出
        /// </summary>
        public const int UserLogout = 116009;
        /// <summary>
        /// 获取个人详细信息
        /// </summary>
        public const int GetUserDetailInfo = 116061;
        /// <summary>
        /// 更新个人基本信息
        /// </summary>
        public const int UpdateUserBaseInfo = 116040;
        /// <summary>
        /// 修改头像
        /// </summary>
        public const int UpdateUserHeadImage = 116047;
        /// <summary>
        /// 修改背景图片
        /// </summary>
        public const int UpdateUserBackgroundImage = 116015;
        /// <summary>
        /// 重置密码
        /// </summary>
        public const int ResetPassword = 116020;
        /// <summary>
        /// 修改密码
        /// </summary>
        public const int UpdateUserPassword = 116026;
        /// <summary>
        /// 获取用户账户数据
        /// </summary>
        public const int GetUserAccountInfo = 116130;
        /// <summary>
        /// 获取账户交易记录
        /// </summary>
        public const int GetTradeRecords = 116132;
        /// <summary>
        /// 修改用户证件信息
        /// </summary>
        public const int UpdateUserCertificationInfo = 116140;
        /// <summary>
        /// 获取用户证件信息
        /// </summary>
        public const int GetUserCertificationInfo = 116143;
        /// <summary>
        /// 绑定银行卡
        /// </summary>
        public const int RequestBindBankCard = 116150;
        /// <summary>
        /// 解绑银行卡
        /// </summary>
        public const int RequestUnbindBankCard = 116153;
        /// <summary>
        /// 获取用户绑定的银行卡
        /// </summary>
        public const int GetUserBindedBankCardList = 116154;
        #endregion

        #region 预测接口
        /// <summary>
        /// 获取预测数量
        /// </summary>
        public const int GetForecastsCount = 141012;
        /// <summary>
        /// 获取预测列表
        /// </summary>
        public const int GetForecastList = 141013;
        /// <summary>
        /// 发表预测
        /// </summary>
        public const int PublishForecast = 141014;
        /// <summary>
        /// 上传预测图片
        /// </summary>
        public const int UpdateForecastImage = 141015;
        /// <summary>
        /// 获取预测
        /// </summary>
        public const int GetForecast = 141016;
        /// <summary>
        /// 预测评论
        /// </summary>
        public const int CommentForecast = 141020;
        /// <summary>
        /// 启动或获取预测评论数量
        /// </summary>
        public const int GetForecastCommentsCount = 141022;
        /// <summary>
        /// 获取预测评论
        /// </summary>
        public const int GetForecastCommentList = 141023;
        /// <summary>
        /// 预测的点赞和分享
        /// </summary>
        public const int UserPraiseOrShareForecast = 141025;
        /// <summary>
        /// 获取喜欢的预测的数量
        /// </summary>
        public const int GetFavoriteForecastCount = 141029;
        /// <summary>
        /// 获取个人喜欢的预测列表
        /// </summary>
        public const int GetFavoriteForecastList = 141030;
        /// <summary>
        /// 标记预测是否为喜欢
        /// </summary>
        public const int MarkForecastFavorite = 141032;
        /// <summary>
        /// 获取简要被喜欢的预测列表
        /// </summary>
        public const int GetFavoriteBriefForecastList = 141033;
        /// <summary>
        /// 获取发表的预测数量
        /// </summary>
        public const int GetPublishedForecastCount = 141040;
        /// <summary>
        /// 获取已发表的预测列表
        /// </summary>
        public const int GetPublishedForecastList = 141041;
        /// <summary>
        /// 删除预测
        /// </summary>
        public const int DeleteForecast = 141042;
        /// <summary>
        /// 删除已发表的预测
        /// </summary>
        public const int DeletePublishedForecast = 141042;
        #endregion

        #region 房间、节目管理
        /// <summary>
        /// 创建房间，提交用户头像、用户插画
        /// </summary>
        public const int CreateRoomStepOne = 136001;
        /// <summary>
        /// 创建房间主要信息
        /// </summary>
        public const int CreateRoomStepTwo = 136002;
        /// <summary>
        /// 修改节目
        /// </summary>
        public const int UpdateCourse = 136003;
        /// <summary>
        /// 获取节目列表
        /// </summary>
        public const int GetCourseList = 136004;
        /// <summary>
        /// 获取节目详情
        /// </summary>
        public const int GetCourseInfo = 136005;
        /// <summary>
        /// 订阅单个房间的方法
        /// </summary>
        public const int SubscribeRoom = 136010;
        /// <summary>
        /// 获取订阅的人数
        /// </summary>
        public const int GetSubscribedRoomsCount = 136011;
        /// <summary>
        /// 获取订阅的房间列表
        /// </summary>
        public const int GetSubscribedRoomList = 136012;
        /// <summary>
        /// 获取订阅的房间列表
        /// </summary>
        public const int GetSubscribedRoomBriefList = 136013;
        /// <summary>
        /// 获取我创建的房间
        /// </summary>
        public const int GetMyRoomList = 136014;
        /// <summary>
        /// 获取大厅所有的房间列表总数
        /// </summary>
        public const int GetRoomsCount = 136015;
        /// <summary>
        /// 获取大厅所有房间列表
        /// </summary>
        public const int GetRoomList = 171058;
        /// <summary>
        /// 获取房间详情
        /// </summary>
        public const int GetRoomInfo = 136020;
        #endregion

        #region 理财计划
        /// <summary>
        /// 更新理财计划
        /// </summary>
        public const int UpdateWealthPlan = 171010;
        /// <summary>
        /// 获取计划
        /// </summary>
        public const int GetWealthPlan = 171013;
        /// <summary>
        /// 管理计划：暂停/开通/删除
        /// </summary>
        public const int ManageWealthPlan = 171015;
        /// <summary>
        /// 获取计划详情
        /// </summary>
        public const int GetWealthPlanDetails = 171017;
        /// <summary>
        /// 获取个人理财计划列表
        /// </summary>
        public const int GetMyWealthPlans = 171018;
        /// <summary>
        /// 获取计划简要信息
        /// </summary>
        public const int GetWealthPlanBriefInfo = 171019;
        /// <summary>
        /// 荐股
        /// </summary>
        public const int RecommendDealing = 171020;
        /// <summary>
        /// 获取荐股列表
        /// </summary>
        public const int GetRecommendedDealings = 171022;
        /// <summary>
        /// 获取计划列表
        /// </summary>
        public const int GetWealthPlanList = 171026;
        /// <summary>
        /// 评论计划
        /// </summary>
        public const int CommentWealthPlan = 171030;
        /// <summary>
        /// 获取计划评论
        /// </summary>
        public const int GetWealthPlanComments = 171031;
        /// <summary>
        /// 获取计划购买记录
        /// </summary>
        public const int GetWealthPlanBuyRecords = 171035;
        /// <summary>
        /// 获取计划对应的股票
        /// </summary>
        public const int GetStockListOfPlans = 171036;
        /// <summary>
        /// 获取粉丝信息
        /// </summary>
        public const int GetMyFans = 171052;
        /// <summary>
        /// 获取自己购买的计划
        /// </summary>
        public const int GetMyPlanOrders = 171065;
        /// <summary>
        /// 获取汇总信息
        /// </summary>
        public const int GetOrderSummaryInfo = 171070;
        #endregion

        #region 订单与佣金
        /// <summary>
        /// 申请提现
        /// </summary>
        public const int RequestWithdraw = 171073;
        /// <summary>
        /// 获取提现记录
        /// </summary>
        public const int GetWithdrawRecords = 171076;
        #endregion

        #region 消息与评论
        /// <summary>
        /// 获取评论消息
        /// </summary>
        public const int GetCommentList = 181010;
        /// <summary>
        /// 获取点赞消息
        /// </summary>
        public const int GetPraiseMessageList = 181011;
        /// <summary>
        /// 回复别人的评论
        /// </summary>
        public const int ReplyComment = 181015;
        #endregion

        #region 系统管理
        /// <summary>
        /// 获取服务器信息列表
        /// </summary>
        public const int GetServerConfig = 90385;
        #endregion

        #region 固定数据项数据
        /// <summary>
        /// 保存自选股
        /// </summary>
        public const int UpdateSelfSelections = 191010;
        /// <summary>
        /// 下载自选股
        /// </summary>
        public const int DownloadSelfSelections = 191011;
        /// <summary>
        /// 更新所有的股票信息
        /// </summary>
        public const int UpdateStockList = 191020;
        /// <summary>
        /// 更新类型
        /// </summary>
        public const int UpdateDataTypeList = 191023;
        /// <summary>
        /// 获取城市数据
        /// </summary>
        public const int GetCityInfo = 191045;
        /// <summary>
        /// 获取银行信息
        /// </summary>
        public const int GetBankInfo = 191046;

        /// <summary>
        /// 获取首页菜单
        /// </summary>
        public const int SystemMainMenuItems = 192010;
        /// <summary>
        /// 获取A股列表
        /// </summary>
        public const int StockInfoList = 192020;
        /// <summary>
        /// 提交建议
        /// </summary>
        public const int SubmitAdvice = 192040;
        #endregion

        #region 版本相关
        /// <summary>
        /// 系统版本号
        /// </summary>
        public static string SysVersionConfig;
        #endregion

        /// <summary>
        /// Read from the VersionConfig_API app setting no later than the first access and kept for
        /// the life of the process, so later edits to the config file are not seen. A missing key
        /// yields null, and GetServerList then fails with the empty-address exception. Unlike the
        /// constants above, this is static readonly, so it is evaluated at run time and not
        /// compiled into callers.
        /// </summary>
        public static readonly string RequestServerAddress = ConfigurationManager.AppSettings["VersionConfig_API"];
    }
}
