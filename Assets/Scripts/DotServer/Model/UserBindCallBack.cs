namespace DotServer.Model
{
    /// <summary>
    /// Internal to this assembly; age and sex are ints here though UserBind holds bytes, so copying
    /// them back needs an explicit cast.
    /// </summary>
    class UserBindCallBack
    {
        public UserBindCallBack()
        { }
        public string result { get; set; }

        /// <summary>
        /// 绑定的用户名
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        public string pass { get; set; }

        /// <summary>
        /// 新邮箱
        /// </summary>
        public string mail { get; set; }

        /// <summary>
        /// 新年龄
        /// </summary>
        public int age { get; set; }

        /// <summary>
        /// 新性别 0女,1男
        /// </summary>
        public int sex { get; set; }
    }
}
