/*
 * Abstract base for a notification: subclasses supply its Source and Info text and what Activate
 * does. The owning NotificationManager is set internally, and Bookmark does nothing unless
 * overridden.
 */
namespace UlsGump
{
    public abstract class Notification
    {
        public abstract string Source { get; }
        public abstract string Info { get; }

        public abstract void Activate();

        public virtual NotificationManager NotificationManager
        {
            get
            {
                return m_notificationManager;
            }
            internal set
            {
                m_notificationManager = value;
            }
        }

        internal virtual void Bookmark()
        {
        }

        private NotificationManager m_notificationManager;
    }
}
