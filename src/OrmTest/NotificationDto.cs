/*
 * Carries one notification as plain data: its id, type, title and body, extra string arguments by
 * key, whether it was read and when it was sent.
 */
using System;
using System.Collections.Generic;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;

namespace OrmTest
{
    public class NotificationDto
    {                
        public int Id { get; set; }                
        public RealTimeNotificationType Type { get; set; }        
        public string Title { get; set; }        
        public string Body { get; set; }        
        public Dictionary<string, string> Args { get; set; }        
        public bool IsRead { get; set; }        
        public DateTime SentAt { get; set; }
    }
}
