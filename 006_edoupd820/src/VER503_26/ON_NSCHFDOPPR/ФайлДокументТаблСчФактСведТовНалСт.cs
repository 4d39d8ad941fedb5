namespace edoupd820.VER503_26.ON_NSCHFDOPPR {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ФайлДокументТаблСчФактСведТовНалСт {
        
        [System.Xml.Serialization.XmlEnumAttribute("0%")]
        Item0,
        
        [System.Xml.Serialization.XmlEnumAttribute("5%")]
        Item5,
        
        [System.Xml.Serialization.XmlEnumAttribute("7%")]
        Item7,
        
        [System.Xml.Serialization.XmlEnumAttribute("10%")]
        Item10,
        
        [System.Xml.Serialization.XmlEnumAttribute("20%")]
        Item20,
        
        [System.Xml.Serialization.XmlEnumAttribute("22%")]
        Item22,
        
        [System.Xml.Serialization.XmlEnumAttribute("5/105")]
        Item5105,
        
        [System.Xml.Serialization.XmlEnumAttribute("7/107")]
        Item7107,
        
        [System.Xml.Serialization.XmlEnumAttribute("10/110")]
        Item10110,
        
        [System.Xml.Serialization.XmlEnumAttribute("20/120")]
        Item20120,
        
        [System.Xml.Serialization.XmlEnumAttribute("22/122")]
        Item22122,
        
        [System.Xml.Serialization.XmlEnumAttribute("без НДС")]
        безНДС,
        
        [System.Xml.Serialization.XmlEnumAttribute("НДС исчисляется налоговым агентом")]
        НДСисчисляетсяналоговымагентом,
    }
}
