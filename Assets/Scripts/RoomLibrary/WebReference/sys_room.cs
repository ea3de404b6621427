namespace RoomLibrary.WebReference {
    using System;
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/DotServer.Model")]
    public class sys_room {
        
        private System.Nullable<short> f_bgeNumField;
        
        private bool f_bgeNumFieldSpecified;
        
        private string f_bgeRangeField;
        
        private System.Nullable<short> f_cycleField;
        
        private bool f_cycleFieldSpecified;
        
        private System.Nullable<System.DateTime> f_endTimeField;
        
        private bool f_endTimeFieldSpecified;
        
        private System.Nullable<System.DateTime> f_endsignField;
        
        private bool f_endsignFieldSpecified;
        
        private int f_firstSizeField;
        
        private bool f_firstSizeFieldSpecified;
        
        private short f_idField;
        
        private bool f_idFieldSpecified;
        
        private string f_mapSizeField;
        
        private short f_maxCloseField;
        
        private bool f_maxCloseFieldSpecified;
        
        private System.Nullable<byte> f_maxLevelField;
        
        private bool f_maxLevelFieldSpecified;
        
        private short f_maxRoleField;
        
        private bool f_maxRoleFieldSpecified;
        
        private int f_maxRoomField;
        
        private bool f_maxRoomFieldSpecified;
        
        private short f_maxSideField;
        
        private bool f_maxSideFieldSpecified;
        
        private int f_maxSizeField;
        
        private bool f_maxSizeFieldSpecified;
        
        private short f_maxTimeField;
        
        private bool f_maxTimeFieldSpecified;
        
        private System.Nullable<byte> f_minLevelField;
        
        private bool f_minLevelFieldSpecified;
        
        private short f_minRoleField;
        
        private bool f_minRoleFieldSpecified;
        
        private string f_nameField;
        
        private System.Nullable<short> f_neNumField;
        
        private bool f_neNumFieldSpecified;
        
        private string f_neRangeField;
        
        private string f_rewardField;
        
        private string f_signFeeField;
        
        private string f_skillField;
        
        private System.Nullable<System.DateTime> f_startTimeField;
        
        private bool f_startTimeFieldSpecified;
        
        private System.Nullable<short> f_teNumField;
        
        private bool f_teNumFieldSpecified;
        
        private string f_teRangeField;
        
        private byte f_typeField;
        
        private bool f_typeFieldSpecified;
        
        private decimal f_unEatRangeField;
        
        private bool f_unEatRangeFieldSpecified;
        
        private bool f_useField;
        
        private bool f_useFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<short> f_bgeNum {
            get {
                return this.f_bgeNumField;
            }
            set {
                this.f_bgeNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_bgeNumSpecified {
            get {
                return this.f_bgeNumFieldSpecified;
            }
            set {
                this.f_bgeNumFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_bgeRange {
            get {
                return this.f_bgeRangeField;
            }
            set {
                this.f_bgeRangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<short> f_cycle {
            get {
                return this.f_cycleField;
            }
            set {
                this.f_cycleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_cycleSpecified {
            get {
                return this.f_cycleFieldSpecified;
            }
            set {
                this.f_cycleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> f_endTime {
            get {
                return this.f_endTimeField;
            }
            set {
                this.f_endTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_endTimeSpecified {
            get {
                return this.f_endTimeFieldSpecified;
            }
            set {
                this.f_endTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> f_endsign {
            get {
                return this.f_endsignField;
            }
            set {
                this.f_endsignField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_endsignSpecified {
            get {
                return this.f_endsignFieldSpecified;
            }
            set {
                this.f_endsignFieldSpecified = value;
            }
        }
        
        public int f_firstSize {
            get {
                return this.f_firstSizeField;
            }
            set {
                this.f_firstSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_firstSizeSpecified {
            get {
                return this.f_firstSizeFieldSpecified;
            }
            set {
                this.f_firstSizeFieldSpecified = value;
            }
        }
        
        public short f_id {
            get {
                return this.f_idField;
            }
            set {
                this.f_idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_idSpecified {
            get {
                return this.f_idFieldSpecified;
            }
            set {
                this.f_idFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_mapSize {
            get {
                return this.f_mapSizeField;
            }
            set {
                this.f_mapSizeField = value;
            }
        }
        
        public short f_maxClose {
            get {
                return this.f_maxCloseField;
            }
            set {
                this.f_maxCloseField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_maxCloseSpecified {
            get {
                return this.f_maxCloseFieldSpecified;
            }
            set {
                this.f_maxCloseFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<byte> f_maxLevel {
            get {
                return this.f_maxLevelField;
            }
            set {
                this.f_maxLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_maxLevelSpecified {
            get {
                return this.f_maxLevelFieldSpecified;
            }
            set {
                this.f_maxLevelFieldSpecified = value;
            }
        }
        
        public short f_maxRole {
            get {
                return this.f_maxRoleField;
            }
            set {
                this.f_maxRoleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_maxRoleSpecified {
            get {
                return this.f_maxRoleFieldSpecified;
            }
            set {
                this.f_maxRoleFieldSpecified = value;
            }
        }
        
        public int f_maxRoom {
            get {
                return this.f_maxRoomField;
            }
            set {
                this.f_maxRoomField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_maxRoomSpecified {
            get {
                return this.f_maxRoomFieldSpecified;
            }
            set {
                this.f_maxRoomFieldSpecified = value;
            }
        }
        
        public short f_maxSide {
            get {
                return this.f_maxSideField;
            }
            set {
                this.f_maxSideField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_maxSideSpecified {
            get {
                return this.f_maxSideFieldSpecified;
            }
            set {
                this.f_maxSideFieldSpecified = value;
            }
        }
        
        public int f_maxSize {
            get {
                return this.f_maxSizeField;
            }
            set {
                this.f_maxSizeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_maxSizeSpecified {
            get {
                return this.f_maxSizeFieldSpecified;
            }
            set {
                this.f_maxSizeFieldSpecified = value;
            }
        }
        
        public short f_maxTime {
            get {
                return this.f_maxTimeField;
            }
            set {
                this.f_maxTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_maxTimeSpecified {
            get {
                return this.f_maxTimeFieldSpecified;
            }
            set {
                this.f_maxTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<byte> f_minLevel {
            get {
                return this.f_minLevelField;
            }
            set {
                this.f_minLevelField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_minLevelSpecified {
            get {
                return this.f_minLevelFieldSpecified;
            }
            set {
                this.f_minLevelFieldSpecified = value;
            }
        }
        
        public short f_minRole {
            get {
                return this.f_minRoleField;
            }
            set {
                this.f_minRoleField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_minRoleSpecified {
            get {
                return this.f_minRoleFieldSpecified;
            }
            set {
                this.f_minRoleFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_name {
            get {
                return this.f_nameField;
            }
            set {
                this.f_nameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<short> f_neNum {
            get {
                return this.f_neNumField;
            }
            set {
                this.f_neNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_neNumSpecified {
            get {
                return this.f_neNumFieldSpecified;
            }
            set {
                this.f_neNumFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_neRange {
            get {
                return this.f_neRangeField;
            }
            set {
                this.f_neRangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_reward {
            get {
                return this.f_rewardField;
            }
            set {
                this.f_rewardField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_signFee {
            get {
                return this.f_signFeeField;
            }
            set {
                this.f_signFeeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_skill {
            get {
                return this.f_skillField;
            }
            set {
                this.f_skillField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> f_startTime {
            get {
                return this.f_startTimeField;
            }
            set {
                this.f_startTimeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_startTimeSpecified {
            get {
                return this.f_startTimeFieldSpecified;
            }
            set {
                this.f_startTimeFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public System.Nullable<short> f_teNum {
            get {
                return this.f_teNumField;
            }
            set {
                this.f_teNumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_teNumSpecified {
            get {
                return this.f_teNumFieldSpecified;
            }
            set {
                this.f_teNumFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string f_teRange {
            get {
                return this.f_teRangeField;
            }
            set {
                this.f_teRangeField = value;
            }
        }
        
        public byte f_type {
            get {
                return this.f_typeField;
            }
            set {
                this.f_typeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_typeSpecified {
            get {
                return this.f_typeFieldSpecified;
            }
            set {
                this.f_typeFieldSpecified = value;
            }
        }
        
        public decimal f_unEatRange {
            get {
                return this.f_unEatRangeField;
            }
            set {
                this.f_unEatRangeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_unEatRangeSpecified {
            get {
                return this.f_unEatRangeFieldSpecified;
            }
            set {
                this.f_unEatRangeFieldSpecified = value;
            }
        }
        
        public bool f_use {
            get {
                return this.f_useField;
            }
            set {
                this.f_useField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool f_useSpecified {
            get {
                return this.f_useFieldSpecified;
            }
            set {
                this.f_useFieldSpecified = value;
            }
        }
    }
}
