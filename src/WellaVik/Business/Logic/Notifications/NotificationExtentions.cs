/*
 * Converts notifications between three shapes: the stored entity, the display dto with parsed
 * arguments and local send time, and the real-time dto received from the server. ToModel builds a
 * new entity from a server dto. ApplyFromDto merges a server dto into an existing entity and
 * reports whether anything changed, so a caller can tell whether the entity needs saving. The
 * entity keeps its arguments as one serialized string, which is parsed into a dictionary only when
 * building the display dto.
 */
using WellaVik.Business.DataAccess.Entities.Notifications;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using OrmTest;

namespace WellaVik.Business.Logic.Notifications;

/// <summary>
/// Notification model & dto extesions.
/// </summary>
public static class NotificationExtentions
{
    /// <summary>
    /// Converts notification to dto.
    /// </summary>
    public static NotificationDto ToDto(this Notification notification, ISerializer serializer)
    {
        if (notification == null)
        {
            throw new ArgumentNullException();
        }

        // Args stays null when the stored string is null or empty, so the serializer is only
        // called when there is content to parse.
        Dictionary<string, string>? aditionalData = null;
        if (!string.IsNullOrEmpty(notification.Args))
        {
            aditionalData = serializer.Deserialize<Dictionary<string, string>>(notification.Args!);
        }

        // SentAt on the entity is treated as UTC and converted to local time only for the dto.
        var dto = new NotificationDto
        {
            Id = notification.Id,
            Type = notification.Type,
            Title = notification.Title,
            Body = notification.Body,
            Args = aditionalData,
            IsRead = notification.IsRead,
            SentAt = TimeZoneHelper.ConvertUtcToLocal(notification.SentAt),
        };
        return dto;
    }

    /// <summary>
    /// Convert RealTimeNotification to local notification entity.
    /// </summary>
    public static Notification ToModel(this WellaVik.DataContract.WebApi.RealTimeNotifications.Dtos.RealTimeNotificationDto dto)
    {
        // The server's Id goes into ServerId, the entity's own Id and WasSeen are left unset, and
        // Args is copied as the raw serialized string.
        return new WellaVik.Business.DataAccess.Entities.Notifications.Notification
        {
            Body = dto.Body,
            ServerId = dto.Id,
            Title = dto.Title,
            Type = dto.Type,
            Args = dto.Args,
            IsRead = dto.IsRead,
            SentAt = dto.SentAt,
        };
    }

    /// <summary>
    /// Updates notification entity.
    /// </summary>
    /// <returns>true if any updates were applied.</returns>
    public static bool ApplyFromDto(this WellaVik.Business.DataAccess.Entities.Notifications.Notification model, WellaVik.DataContract.WebApi.RealTimeNotifications.Dtos.RealTimeNotificationDto dto)
    {
        if (model == null)
        {
            throw new ArgumentNullException(nameof(model));
        }

        if (dto == null)
        {
            throw new ArgumentNullException(nameof(dto));
        }

        bool isUpdated = default;

        // Each field is compared and copied separately, so isUpdated ends true if at least one
        // field differs.
        if (model.ServerId != dto.Id)
        {
            model.ServerId = dto.Id;
            isUpdated = true;
        }

        if (model.Title != dto.Title)
        {
            model.Title = dto.Title;
            isUpdated = true;
        }

        if (model.Body != dto.Body)
        {
            model.Body = dto.Body;
            isUpdated = true;
        }

        if (model.Args != dto.Args)
        {
            model.Args = dto.Args;
            isUpdated = true;
        }

        if (model.IsRead != dto.IsRead)
        {
            model.IsRead = dto.IsRead;
            isUpdated = true;
        }

        if (model.SentAt != dto.SentAt)
        {
            model.SentAt = dto.SentAt;
            isUpdated = true;
        }

        if (model.Type != dto.Type)
        {
            model.Type = dto.Type;
            isUpdated = true;
        }

        // Any change to an unread notification resets WasSeen to false. For example, a new Title
        // with IsRead false sets WasSeen to false, while with IsRead true WasSeen keeps its value.
        if (isUpdated && !model.IsRead)
        {
            model.WasSeen = false;
        }

        return isUpdated;
    }
}
