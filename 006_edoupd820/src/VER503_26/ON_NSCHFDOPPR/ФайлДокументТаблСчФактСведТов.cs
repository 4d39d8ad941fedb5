namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументТаблСчФактСведТов {
        
        private СумАкцизТип акцизField;
        
        private СумНДСТип сумНалField;
        
        private ФайлДокументТаблСчФактСведТовСвДТ[] свДТField;
        
        private ФайлДокументТаблСчФактСведТовДопСведТов допСведТовField;
        
        private string номСтрField;
        
        private string наимТовField;
        
        private string оКЕИ_ТовField;
        
        private string наимЕдИзмField;
        
        private decimal колТовField;
        
        private bool колТовSpecifiedField;
        
        private decimal ценаТовField;
        
        private bool ценаТовSpecifiedField;
        
        private decimal стТовБезНДСField;
        
        private bool стТовБезНДСSpecifiedField;
        
        private ФайлДокументТаблСчФактСведТовНалСт налСтField;
        
        private decimal стТовУчНалField;
        
        private bool стТовУчНалSpecifiedField;
        
        public СумАкцизТип Акциз {
            get {
                return this.акцизField;
            }
            set {
                this.акцизField = value;
            }
        }
        
        public СумНДСТип СумНал {
            get {
                return this.сумНалField;
            }
            set {
                this.сумНалField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("СвДТ")]
        public ФайлДокументТаблСчФактСведТовСвДТ[] СвДТ {
            get {
                return this.свДТField;
            }
            set {
                this.свДТField = value;
            }
        }
        
        public ФайлДокументТаблСчФактСведТовДопСведТов ДопСведТов {
            get {
                return this.допСведТовField;
            }
            set {
                this.допСведТовField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string НомСтр {
            get {
                return this.номСтрField;
            }
            set {
                this.номСтрField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимТов {
            get {
                return this.наимТовField;
            }
            set {
                this.наимТовField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ОКЕИ_Тов {
            get {
                return this.оКЕИ_ТовField;
            }
            set {
                this.оКЕИ_ТовField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимЕдИзм {
            get {
                return this.наимЕдИзмField;
            }
            set {
                this.наимЕдИзмField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal КолТов {
            get {
                return this.колТовField;
            }
            set {
                this.колТовField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool КолТовSpecified {
            get {
                return this.колТовSpecifiedField;
            }
            set {
                this.колТовSpecifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ЦенаТов {
            get {
                return this.ценаТовField;
            }
            set {
                this.ценаТовField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ЦенаТовSpecified {
            get {
                return this.ценаТовSpecifiedField;
            }
            set {
                this.ценаТовSpecifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтТовБезНДС {
            get {
                return this.стТовБезНДСField;
            }
            set {
                this.стТовБезНДСField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтТовБезНДСSpecified {
            get {
                return this.стТовБезНДСSpecifiedField;
            }
            set {
                this.стТовБезНДСSpecifiedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлДокументТаблСчФактСведТовНалСт НалСт {
            get {
                return this.налСтField;
            }
            set {
                this.налСтField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтТовУчНал {
            get {
                return this.стТовУчНалField;
            }
            set {
                this.стТовУчНалField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтТовУчНалSpecified {
            get {
                return this.стТовУчНалSpecifiedField;
            }
            set {
                this.стТовУчНалSpecifiedField = value;
            }
        }
    }
}
