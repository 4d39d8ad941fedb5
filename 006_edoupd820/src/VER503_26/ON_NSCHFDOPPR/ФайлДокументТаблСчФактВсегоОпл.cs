namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументТаблСчФактВсегоОпл {
        
        private СумНДСТип сумНалВсегоField;
        
        private decimal колНеттоВсField;
        
        private bool колНеттоВсSpecifiedField;
        
        private decimal стТовБезНДСВсегоField;
        
        private bool стТовБезНДСВсегоSpecifiedField;
        
        private decimal стТовУчНалВсегоField;
        
        private bool стТовУчНалВсегоSpecifiedField;
        
        public СумНДСТип СумНалВсего {
            get {
                return this.сумНалВсегоField;
            }
            set {
                this.сумНалВсегоField = value;
            }
        }
        
        public decimal КолНеттоВс {
            get {
                return this.колНеттоВсField;
            }
            set {
                this.колНеттоВсField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool КолНеттоВсSpecified {
            get {
                return this.колНеттоВсSpecifiedField;
            }
            set {
                this.колНеттоВсSpecifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтТовБезНДСВсего {
            get {
                return this.стТовБезНДСВсегоField;
            }
            set {
                this.стТовБезНДСВсегоField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтТовБезНДСВсегоSpecified {
            get {
                return this.стТовБезНДСВсегоSpecifiedField;
            }
            set {
                this.стТовБезНДСВсегоSpecifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтТовУчНалВсего {
            get {
                return this.стТовУчНалВсегоField;
            }
            set {
                this.стТовУчНалВсегоField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтТовУчНалВсегоSpecified {
            get {
                return this.стТовУчНалВсегоSpecifiedField;
            }
            set {
                this.стТовУчНалВсегоSpecifiedField = value;
            }
        }
    }
}
