/*
 * Groups course items with a kitchen-submission flag and a send time. The course list starts
 * empty, and OrderSendTime stays DateTime.MinValue until set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{ 
    [Serializable]
    [DataContract()]
    public class MealCourse
    {
        public MealCourse()
        {
            CourseItems = new List<CourseItem>();
        }
        [DataMember()]
        public List<CourseItem> CourseItems { get; set; }
        [DataMember()]
        public bool SubmittedToKitchen { get; set; }
        [DataMember()]
        public DateTime OrderSendTime { get; set; }
    }
}
