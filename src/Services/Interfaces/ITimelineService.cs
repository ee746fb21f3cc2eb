/*
 * Gets all timeline items for the given couple id.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.Services.Interfaces;
public interface ITimelineService : IBaseService
{
    Task<List<TimelineItem>> GetAllTimelineByCasalId(string id);
}
