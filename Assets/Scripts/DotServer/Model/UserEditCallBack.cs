namespace DotServer.Model
{
    /// <summary>
    /// Internal; age and sex are ints, so assigning them to UserEdit needs a cast to Byte.
    /// </summary>
    class UserEditCallBack
    {
        public UserEditCallBack()
        { }
        public string result { get; set; }

        /// <summary>
        /// 新自我介绍
        /// </summary>
        public string sign { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        public string pass { get; set; }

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
