/*
 * Declares a disposable unit of work with Save and Cancel.
 */
using System;

namespace Events.DAL.Repository
{
    public interface IUnitOfWork : IDisposable
    {
        void Save();

        void Cancel();
    }
}
