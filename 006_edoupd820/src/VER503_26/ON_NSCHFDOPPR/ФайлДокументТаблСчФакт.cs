namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументТаблСчФакт {
        
        private ФайлДокументТаблСчФактСведТов[] сведТовField;
        
        private ФайлДокументТаблСчФактВсегоОпл всегоОплField;
        
        [System.Xml.Serialization.XmlElementAttribute("СведТов")]
        public ФайлДокументТаблСчФактСведТов[] СведТов {
            get {
                return this.сведТовField;
            }
            set {
                this.сведТовField = value;
            }
        }
        
        public ФайлДокументТаблСчФактВсегоОпл ВсегоОпл {
            get {
                return this.всегоОплField;
            }
            set {
                this.всегоОплField = value;
            }
        }
    }
}
