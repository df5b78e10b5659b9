using AutoMapper;
using DAL.Workflow.Entities;
using Models.Workflow;
using System.Linq;

namespace BLL.Workflow
{
    /// <summary>
    /// Maps every entity both ways to the DTO named after it (entity X, DTO XDto); a DTO member
    /// left null does not overwrite the entity's value.
    /// </summary>
    public class WorkflowProfile : Profile
    {
        public WorkflowProfile()
        {
            var dtoTypes = typeof(AuditDto).Assembly.GetTypes().ToDictionary(t => t.FullName.Split('.').Last());
            foreach (var entityType in typeof(AuditLog).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("DAL.Workflow.Entities")))
            {
                if (!dtoTypes.TryGetValue(entityType.Name + "Dto", out var dtoType))
                    continue;
                CreateMap(entityType, dtoType);
                CreateMap(dtoType, entityType).ForAllMembers(o => o.Condition((src, dest, member) => member != null));
            }
        }
    }
}
