namespace chznak
{
    /// <summary>
    /// Product groups of the marking system; the name is the value of the "pg" parameter.
    /// </summary>
    public enum CZProductGroups
    {
        clothes = 1,
        shoes = 2,
        tobacco = 3,
        perfumery = 4,
        tires = 5,
        electronics = 6,
        pharma = 7,
        milk = 8,
        bicycle = 9,
        wheelchairs = 10,
        otp = 12,
        water = 13,
        furs = 14,
        beer = 15,
        ncp = 16,
        bio = 17
    }
}
