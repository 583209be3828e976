/*
 * Reads every gallery item entity as a list.
 */
using System.Collections.Generic;
using Events.Domain;

namespace Events.DAL
{
    public interface IAfterpartyAccessor
    {
        List<GalleryItemEntity> All();
    }
}
