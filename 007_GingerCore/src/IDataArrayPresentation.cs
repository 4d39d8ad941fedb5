using System;

namespace GingerCore
{
    /// <summary>
    /// A presentation read by row index and field name only.
    /// </summary>
    public interface IDataArrayPresentation : IDisposable
    {
        int ConfigID { get; }

        GingerAppManager AppManager { get; }

        int Count { get; }

        DataFieldSet DataFields { get; }

        string GetDisplayName();

        object GetValue(string fieldName, int index);

        void Release();
    }
}
