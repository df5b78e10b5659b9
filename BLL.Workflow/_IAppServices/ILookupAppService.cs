using DAL.Workflow;
using System.Collections.Generic;

namespace BLL.Workflow._IAppServices
{
    /// <summary>The calls of a lookup controller.</summary>
    public interface ILookupAppService<TDto>
    {
        LogData LogData { get; set; }
        List<TDto> GetAll();
        TDto GetById(int id);
        /// <summary>Id 0 creates the row and fills the DTO's code; another id updates that row.</summary>
        void Save(TDto value, int id = 0);
        void Remove(int id);
    }
}
