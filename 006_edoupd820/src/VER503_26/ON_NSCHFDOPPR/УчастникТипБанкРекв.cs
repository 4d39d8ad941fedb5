namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class УчастникТипБанкРекв {
        
        private УчастникТипБанкРеквСвБанк свБанкField;
        
        private string номерСчетаField;
        
        public УчастникТипБанкРеквСвБанк СвБанк {
            get {
                return this.свБанкField;
            }
            set {
                this.свБанкField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомерСчета {
            get {
                return this.номерСчетаField;
            }
            set {
                this.номерСчетаField = value;
            }
        }
    }
}
