/*
 * Disposable transaction over a unit-of-work session, finished by Commit.
 */
using System;

using Events.DAL.Repository;

namespace Events.Services.Update
{
    public interface IUpdateTransaction : IDisposable
    {
        IUnitOfWork Session { get; }

        void Commit();
    }
}
