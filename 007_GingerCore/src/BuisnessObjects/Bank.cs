namespace GingerCore.BuisnessObjects
{
    /// <summary>
    /// A bank account: the account number and the bank's name, BIK and correspondent account.
    /// </summary>
    public class Bank : SerialBuisnessObject
    {
        [PropertyDisplayName("Расчетный счет")]
        public string RS { get; set; }

        [PropertyDisplayName("Банк")]
        public string BankName { get; set; }

        [PropertyDisplayName("БИК")]
        public string BIK { get; set; }

        [PropertyDisplayName("Корр. счет")]
        public string KorSchet { get; set; }

        public override string ToDisplayString()
        {
            if (string.IsNullOrWhiteSpace(RS))
            {
                return BankName ?? string.Empty;
            }
            return string.IsNullOrWhiteSpace(BankName) ? "р/с " + RS : "р/с " + RS + " в " + BankName;
        }

        /// <summary>
        /// The BIK has 9 digits, the accounts 20, when given.
        /// </summary>
        public override bool Validate()
        {
            return IsDigits(BIK, 9) && IsDigits(RS, 20) && IsDigits(KorSchet, 20);
        }
    }
}
