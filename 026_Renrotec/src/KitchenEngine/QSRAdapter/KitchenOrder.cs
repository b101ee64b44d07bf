/*
 * Holds the items for one course of a check and pushes them to the shared QSR queue singleton.
 * Send frames the items between a course-open message and a course-close message, both built from
 * the check information in Course. SendCheckItems sends the same items with no framing. The item
 * list is created on first read, so callers can add to Items without assigning it first.
 */
namespace Renrotec.KitchenEngine.QSRAdapter
{
    using System.Collections.Generic;
    using log4net;
    using QSRLibrary.Data;


    public class KitchenOrder
    {
        private List<KitchenItem> items;
        static readonly ILog Log = LogManager.GetLogger("QSR.Kitchen");

        public KitchenOrder(int courseNumber, Check check)
        {
            this.Course = new QSRLibrary.Data.KitchenCourse(courseNumber, check);
        }

        public int CourseNumber 
        { 
            get { return this.Course.CourseInfo.CourseNumber; }
        }

        public KitchenCourse Course { get; set; }

        public List<KitchenItem> Items
        {
            get
            {
                // If the setter was given null, the next read replaces it with a new empty list
                // instead of returning null.
                if (this.items == null)
                    this.items = new List<KitchenItem>();
                return items;
            }
            set { this.items = value; }
        }

        public bool Totaled { get; set; }

        public bool Tendered { get; set; }

        public void Send()
        {
            // The order matters: header first, then every item, then the footer, so the queue sees
            // items between the open and close of their course.
            this.SendCourseHeader();

            QsrQueue qsrQueue = QsrQueue.GetInstance();
            foreach (KitchenItem item in this.Items)
            {
                Log.InfoFormat("Sending KitchenItem ... {0}", item.ToString());
                qsrQueue.SendNewItem(item);
            }
            this.SendCourseFooter();
        }

        public void SendCheckItems()
        {
            // Unlike Send, no course header or footer is sent, so the items go out without being
            // framed as a course.
            QsrQueue qsrQueue = QsrQueue.GetInstance();
            foreach (KitchenItem item in this.Items)
            {
                Log.InfoFormat("Sending KitchenItem ... {0}", item.ToString());
                qsrQueue.SendNewItem(item);
            }
        }

        private void SendCourseHeader()
        {
            // A separate KitchenCourse is built for the message, taking its destination and
            // terminal from the check information and only the course number from Course.
            KitchenCourse kc = new KitchenCourse();
            kc.CheckNumber = this.Course.CheckInfo.CheckNumber;
            kc.CheckInfo = this.Course.CheckInfo;

            kc.CourseInfo = new Course();
            kc.CourseInfo.DestinationId = this.Course.CheckInfo.DestinationId;
            kc.CourseInfo.CourseNumber = this.Course.CourseInfo.CourseNumber;

            kc.CourseInfo.Terminal = Course.CheckInfo.Terminal;
            Log.DebugFormat("Start Course: {0}", kc.ToString());

            QsrQueue.GetInstance().SendNewCourse(kc);
        }

        private void SendCourseFooter()
        {
            KitchenCourse kc = new KitchenCourse();
            kc.CheckNumber = this.Course.CheckInfo.CheckNumber;
            kc.CheckInfo = this.Course.CheckInfo;

            kc.CourseInfo = new Course();
            kc.CourseInfo.DestinationId = this.Course.CheckInfo.DestinationId;
            kc.CourseInfo.CourseNumber = this.Course.CourseInfo.CourseNumber;
            kc.CourseInfo.Terminal = Course.CheckInfo.Terminal;
            Log.DebugFormat("End Course: {0}", kc.ToString());

            QsrQueue.GetInstance().SendCloseCourse(kc);
        }
    }
}
