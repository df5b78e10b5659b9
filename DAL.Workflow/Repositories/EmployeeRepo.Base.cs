/*
 * Holds the employee repository's context and its disposal. The WorkflowContext passed in is owned
 * by the repository from then on and is released when it is disposed.
 */
using System;
using DAL.Workflow.ApplicationContext;

namespace DAL.Workflow.Repositories
{
    public partial class EmployeeRepo
    {
        #region Fields

        private WorkflowContext _context;

        #endregion Fields

        #region Constructor

        public EmployeeRepo(WorkflowContext context)
        {
            _context = context;
        }

        #endregion Constructor

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Returns without action when called with disposing false, or when the context was
            // already released.
            if (!disposing || _context is null)
                return;

            _context.Dispose();
            // Clearing the field makes any later Dispose call a no-op.
            _context = null;
        }

        #endregion IDisposable Members
    }
}
