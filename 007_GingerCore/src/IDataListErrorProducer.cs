/*
 * Reports which list rows have errors and each field's error text.
 */
namespace GingerCore
{
    public interface IDataListErrorProducer
    {
        bool HasError(int index);

        string GetErrorText(int index, string fieldName);
    }
}
