namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class УчастникТип {
        
        private УчастникТипИдСв идСвField;
        
        private АдресТип адресField;
        
        private КонтактТип контактField;
        
        private УчастникТипБанкРекв банкРеквField;
        
        public УчастникТипИдСв ИдСв {
            get {
                return this.идСвField;
            }
            set {
                this.идСвField = value;
            }
        }
        
        public АдресТип Адрес {
            get {
                return this.адресField;
            }
            set {
                this.адресField = value;
            }
        }
        
        public КонтактТип Контакт {
            get {
                return this.контактField;
            }
            set {
                this.контактField = value;
            }
        }
        
        public УчастникТипБанкРекв БанкРекв {
            get {
                return this.банкРеквField;
            }
            set {
                this.банкРеквField = value;
            }
        }
    }
}
