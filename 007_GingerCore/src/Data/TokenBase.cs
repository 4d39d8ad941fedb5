using System;
using System.Xml.Linq;

namespace GingerCore.Data
{
    /// <summary>
    /// One condition of a DataFieldsFilterBuilder on one data field. Editors change the values
    /// and then call RaiseChanged; a token held by a builder makes the builder raise FilterChanged.
    /// </summary>
    public abstract class TokenBase
    {
        private TokenMethod _method;

        protected TokenBase(DataField field, TokenMethod method)
        {
            Field = field ?? throw new ArgumentNullException(nameof(field));
            _method = method;
            Id = Guid.NewGuid();
        }

        /// <summary>
        /// Kept by Clone, so a confirmed clone replaces its original in the builder.
        /// </summary>
        public Guid Id { get; private set; }

        public DataField Field { get; }

        public TokenMethod Method
        {
            get
            {
                return _method;
            }
            set
            {
                if (!IsMethodAvailable(value))
                {
                    throw new ArgumentException($"Условие «{GetMethodCaption(value, false)}» недоступно для поля {Field.Caption}");
                }
                _method = value;
            }
        }

        /// <summary>
        /// The builder holding the token; null for a new token or a clone.
        /// </summary>
        public DataFieldsFilterBuilder Builder { get; internal set; }

        public event EventHandler Changed;

        public abstract TokenMethod[] GetAvailableMethods();

        public bool IsMethodAvailable(TokenMethod method)
        {
            return Array.IndexOf(GetAvailableMethods(), method) >= 0;
        }

        /// <summary>
        /// False while the token lacks a value its method needs; such a token filters nothing.
        /// </summary>
        public virtual bool IsComplete
        {
            get { return true; }
        }

        /// <summary>
        /// The condition as a DataView.RowFilter expression.
        /// </summary>
        public abstract string GetFilterString();

        public abstract string GetValueDisplayString();

        public virtual string GetMethodCaption(TokenMethod method, bool shortDisplay)
        {
            switch (method)
            {
                case TokenMethod.Contains:
                    return shortDisplay ? "~" : "содержит";
                case TokenMethod.NotContains:
                    return shortDisplay ? "!~" : "не содержит";
                case TokenMethod.StartsWith:
                    return shortDisplay ? "а…" : "начинается с";
                case TokenMethod.EndsWith:
                    return shortDisplay ? "…а" : "заканчивается на";
                case TokenMethod.Equal:
                    return shortDisplay ? "=" : "равно";
                case TokenMethod.NotEqual:
                    return shortDisplay ? "≠" : "не равно";
                case TokenMethod.Greater:
                    return shortDisplay ? ">" : "больше";
                case TokenMethod.GreaterOrEqual:
                    return shortDisplay ? "≥" : "больше или равно";
                case TokenMethod.Less:
                    return shortDisplay ? "<" : "меньше";
                case TokenMethod.LessOrEqual:
                    return shortDisplay ? "≤" : "меньше или равно";
                case TokenMethod.Between:
                    return shortDisplay ? "[…]" : "от и до";
                case TokenMethod.IsEmpty:
                    return shortDisplay ? "пусто" : "не заполнено";
                case TokenMethod.NotEmpty:
                    return shortDisplay ? "не пусто" : "заполнено";
                default:
                    return method.ToString();
            }
        }

        public void RaiseChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            if (Method == TokenMethod.IsEmpty || Method == TokenMethod.NotEmpty)
            {
                return Field.Caption + " " + GetMethodCaption(Method, false);
            }
            return Field.Caption + " " + GetMethodCaption(Method, false) + " " + GetValueDisplayString();
        }

        /// <summary>
        /// A token of the kind the field's value type needs, or null when no filter editor exists
        /// for that type.
        /// </summary>
        public static TokenBase Create(DataField field)
        {
            if (field == null)
            {
                return null;
            }
            GingerValueType vt = field.ValueType;
            if (vt == GingerValueType.Text)
            {
                return new TokenText(field);
            }
            if (vt == GingerValueType.Integral || vt == GingerValueType.Float)
            {
                return new TokenNumeric(field);
            }
            if (vt == GingerValueType.DateTime)
            {
                return new TokenDate(field);
            }
            if (vt == GingerValueType.Boolean)
            {
                return new TokenCheckBox(field);
            }
            if (vt == GingerValueType.Component || vt == GingerValueType.Compaund)
            {
                return new TokenEntity(field);
            }
            return null;
        }

        /// <summary>
        /// A copy with the same Id and values, held by no builder and with no Changed handlers.
        /// </summary>
        public static TokenBase Clone(TokenBase token)
        {
            if (token == null)
            {
                return null;
            }
            TokenBase copy = (TokenBase)token.MemberwiseClone();
            copy.Changed = null;
            copy.Builder = null;
            copy.OnCloned();
            return copy;
        }

        protected virtual void OnCloned()
        {
        }

        internal XElement Serialize()
        {
            XElement e = new XElement("Token",
                new XAttribute("Id", Id.ToString()),
                new XAttribute("Field", Field.FieldName),
                new XAttribute("Kind", GetType().Name),
                new XAttribute("Method", Method.ToString()));
            WriteValues(e);
            return e;
        }

        /// <summary>
        /// Reads a saved token for the field; null when the field now needs another kind of token
        /// or the saved method or values don't fit.
        /// </summary>
        internal static TokenBase Deserialize(XElement e, DataField field)
        {
            TokenBase token = Create(field);
            if (token == null || token.GetType().Name != (string)e.Attribute("Kind"))
            {
                return null;
            }
            if (!Enum.TryParse((string)e.Attribute("Method"), out TokenMethod method) || !token.IsMethodAvailable(method))
            {
                return null;
            }
            token._method = method;
            if (Guid.TryParse((string)e.Attribute("Id"), out Guid id))
            {
                token.Id = id;
            }
            try
            {
                token.ReadValues(e);
            }
            catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is ArgumentException || ex is InvalidCastException)
            {
                return null;
            }
            return token;
        }

        protected abstract void WriteValues(XElement e);

        protected abstract void ReadValues(XElement e);
    }
}
