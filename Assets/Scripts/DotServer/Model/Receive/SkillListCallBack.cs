/*
 * Holds a skill-list reply: a result string and a list of SkillListData entries, each giving a
 * skill's id, name, cooldown and two buff fields kept as strings.
 */
using System.Collections.Generic;
namespace DotServer.Model.Receive
{
    public class SkillListCallBack
    {
        public SkillListCallBack()
        { }
        public string result { get; set; }

        /// <summary>
        /// Set when the object is created, so a new instance starts with an empty list rather than
        /// null.
        /// </summary>
        public List<SkillListData> list = new List<SkillListData>();
    }
    public class SkillListData
    {
        public SkillListData() { }
        /// <summary>
        /// 技能ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 技能名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 冷却时间
        /// </summary>
        public int cd { get; set; }
        /// <summary>
        /// buff持续时间
        /// </summary>
        public string buffRate { get; set; }
        /// <summary>
        /// 获得buffID
        /// </summary>
        public string buffID { get; set; }
    }
}
