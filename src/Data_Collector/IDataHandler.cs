using System.Collections.Generic;

namespace Data_Collector
{
    /// <summary>
    /// The store of one kind of record, as the main window reads it, flags it after sending and
    /// releases it on exit.
    /// </summary>
    public interface IDataHandler
    {
        List<IData> RetrieveAllData();
        bool IsSent(IData data);
        void UpdateDataAfterSent(IData data);
        void CleanUp();
    }
}
