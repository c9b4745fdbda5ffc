/*
 * Describes one notification: id, title, body, a type enum, an argument string, a read flag and
 * its send time.
 */
using System;
using System.Runtime.Serialization;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;

namespace WellaVik.DataContract.WebApi.RealTimeNotifications.Dtos
{
    /// <summary>
    /// No Namespace is given, so the serializer uses the default namespace derived from the CLR
    /// namespace.
    /// </summary>
    [DataContract]
    public class RealTimeNotificationDto
    {
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Body { get; set; }
        [DataMember]
        public RealTimeNotificationType Type { get; set; }
        [DataMember]
        public string Args { get; set; }
        [DataMember]
        public bool IsRead { get; set; }
        [DataMember]
        public DateTime SentAt { get; set; }
    }
}
