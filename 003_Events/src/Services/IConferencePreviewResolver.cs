/*
 * Resolves a preview URI from a startup bundle.
 */
using System;
using Events.Data.DTO;

namespace Events.Services
{
    public interface IConferencePreviewResolver
    {
        Uri ResolveUri(ConferenceStartupBundle startupBundle);
    }
}
