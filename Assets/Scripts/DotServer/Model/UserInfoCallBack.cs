namespace DotServer.Model
{
    /// <summary>
    /// Every counter is a 32-bit int that reads 0 when unset, so a missing value looks the same as
    /// zero; isCare defaults to false, and sign, location and nick stay null unless assigned. lv
    /// and exp are separate fields, and nothing here derives one from the other.
    /// </summary>
    public class UserInfoCallBack
    {
        public UserInfoCallBack()
        {
        }

        /// <summary>
        /// 结果
        /// </summary>
        public string result { get; set; }

        /// <summary>
        /// 当前登陆的用户是否已关注
        /// </summary>
        public bool isCare { get; set; }

        /// <summary>
        /// 用户id
        /// </summary>
        public long id { get; set; }
        /// <summary>
        /// 账户
        /// </summary>
        public string account { get; set; }
        /// <summary>
        /// 关注
        /// </summary>
        public int care { get; set; }
        /// <summary>
        /// 粉丝
        /// </summary>
        public int fans { get; set; }
        /// <summary>
        /// 赞数
        /// </summary>
        public int praise { get; set; }
        /// <summary>
        /// 脸型
        /// </summary>
        public int face { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public int sex { get; set; }
        /// <summary>
        /// 经验
        /// </summary>
        public int exp { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string nick { get; set; }
        /// <summary>
        /// 比赛局数
        /// </summary>
        public int gameTimes { get; set; }
        /// <summary>
        /// 夺一局数
        /// </summary>
        public int firstTimes { get; set; }
        /// <summary>
        /// 吃食物总数
        /// </summary>
        public int eatTimes { get; set; }
        /// <summary>
        /// 最大体积
        /// </summary>
        public int maxSize { get; set; }
        /// <summary>
        /// 最大食物量
        /// </summary>
        public int maxEat { get; set; }
        /// <summary>
        /// 等级
        /// </summary>
        public int lv { get; set; }
        /// <summary>
        /// 自我介绍
        /// </summary>
        public string sign { get; set; }
        /// <summary>
        /// 所在城市
        /// </summary>
        public string location { get; set; }
        /// <summary>
        /// 钻石数量
        /// </summary>
        public int diamond { get; set; }

    }
}
