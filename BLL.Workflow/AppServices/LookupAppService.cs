/*
 * Generic list, read, save and remove over one lookup table keyed by Code, with the entity and DTO
 * types supplied by a subclass. Each write goes through the context's SaveChanges overload that
 * takes LogData, an action name and the entity. Edit and remove share a private Find, so both fail
 * the same way on an unknown code, while GetById lets a missing code pass through.
 */
using AutoMapper;
using BLL.Workflow._IAppServices;
using DAL.Workflow;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities;
using Models.Workflow;
using System.Collections.Generic;
using System.Linq;

namespace BLL.Workflow.AppServices
{
    /// <summary>The one service behind every lookup: list, read, save and remove.</summary>
    public abstract class LookupAppService<TEntity, TDto> : ILookupAppService<TDto>
        where TEntity : LookupEntity, new()
        where TDto : LookupDto
    {
        #region Fields
        protected readonly WorkflowContext _context;
        protected readonly IMapper _mapper;
        #endregion Fields

        #region Constructor
        protected LookupAppService(WorkflowContext context, IMapper mapper)
        {
            _context = context;
            _mapper = mapper;
        }
        #endregion Constructor

        /// <summary>
        /// Read by Save and Remove and passed to SaveChanges with every write they make.
        /// </summary>
        public LogData LogData { get; set; }

        public List<TDto> GetAll()
        {
            // Rows come sorted by Code before mapping.
            return _mapper.Map<List<TDto>>(_context.Set<TEntity>().OrderBy(p => p.Code).ToList());
        }

        public TDto GetById(int id)
        {
            // An unknown code is not an error here: Find's null goes straight to the mapper,
            // unlike Save and Remove, which throw.
            return _mapper.Map<TDto>(_context.Set<TEntity>().Find(id));
        }

        public void Save(TDto value, int id = 0)
        {
            // An edit loads the tracked row and throws on an unknown code; an add starts from a
            // new entity that is attached only below.
            var entity = id == 0 ? new TEntity() : Find(id);
            _mapper.Map(value, entity);
            // Code is reset to id after mapping, so a code carried in the DTO cannot retarget the
            // row; for an add it is 0 here, and value.Code is copied from the entity only after
            // the save.
            entity.Code = id;
            if (id == 0)
                _context.Set<TEntity>().Add(entity);
            _context.SaveChanges(LogData, id == 0 ? "Add" : "Edit", entity);
            value.Code = entity.Code;
        }

        public void Remove(int id)
        {
            var entity = Find(id);
            _context.Set<TEntity>().Remove(entity);
            _context.SaveChanges(LogData, "Remove", entity);
        }

        private TEntity Find(int id)
        {
            return _context.Set<TEntity>().Find(id) ?? throw new KeyNotFoundException($"No {typeof(TEntity).Name} has the code {id}.");
        }
    }
}
