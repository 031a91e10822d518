/*
 * Holds a bounded list of notifications shared across threads, with a dictionary used as a set for
 * duplicate checks; both are changed together under one lock. Adding stops once MaxItems (20 by
 * default) are held, and a notification already present counts as added without raising events.
 * ListChanged and NotificationAdded are raised after the lock is released, so handlers run without
 * it held. Removing a notification also clears the main form's tray icon tag when that
 * notification is stored there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace UlsGump
{
    
    public class NotificationManager
    {
        internal int MaxItems = 20;
        private List<Notification> m_list = new List<Notification>();
        /// <summary>
        /// Keys and values are the same notification, so the dictionary works as a set, and
        /// duplicate detection relies on Notification's equality.
        /// </summary>
        private Dictionary<Notification, Notification> m_hitNotifications = new Dictionary<Notification, Notification>();
        private object m_lock = new object();
        private FilterHolder m_filterHolder = new FilterHolder();
        public NotificationManager()
        {
        }


        public int Count
        {
            get 
            {
                return m_list.Count; 
            }
        }

        public FilterHolder FilterHolder
        {
            get
            {
                return m_filterHolder;
            }
        }

        public void Remove(Notification notification)
        {
            lock (m_lock)
            {
                m_list.Remove(notification);
                m_hitNotifications.Remove(notification);
                if (Program.Gumplication.MainFormWrapper.RealMainForm.notifyIcon.Tag == notification)
                {
                    Program.Gumplication.MainFormWrapper.RealMainForm.notifyIcon.Tag = null;


                }
            }
            FireListChanged();
        }

        public event EventHandler ListChanged;

        public event NotificationAddedDelegate NotificationAdded;

        public bool AddIfDoesntExist(Notification notification)
        {
            // Add checks for the duplicate under the lock and raises the events outside it.
            return this.Add(notification);
        }

        public bool IsFull
        {
            get
            {
                return this.Count >= MaxItems;
            }
        }

        /// <summary>
        /// Returns false without adding when the list already holds 20 items, and true without
        /// adding or raising anything when it already holds this notification.
        /// </summary>
        public bool Add(Notification notification)
        {
            // The back-reference is set before any checks, so it is assigned even when the
            // notification is rejected as a duplicate or because the list is full.
            notification.NotificationManager = this;
            lock (m_lock)
            {
                // The duplicate check comes before the capacity check, so adding a notification
                // that is already held returns true even when the list is full.
                if (m_hitNotifications.ContainsKey(notification))
                {
                    return true;
                }
                if (this.IsFull)
                {
                    return false;
                }
                m_hitNotifications[notification] = notification;
                m_list.Add(notification);
            }
            FireListChanged();
            FireNotificationAdded(notification);
            return true;
        }

        private void FireNotificationAdded(Notification notification)
        {
            if (NotificationAdded != null)
            {
                NotificationAdded(notification);
            }
        }

        private void FireListChanged()
        { 
            if (ListChanged != null)
            {
                ListChanged(this, EventArgs.Empty);
            }

        }

        public bool TryGetNotification(int index, out Notification notification)
        {
            notification = null;
            lock (m_lock)
            {
                // The bounds are checked inside the lock so another thread cannot shrink the list
                // between the check and the read.
                if (index < 0 || index >= this.Count)
                {
                    return false;
                }
                notification = m_list[index];
            }
            return true;
        }


        public Notification this[int index]
        {
            get
            {
                Notification notification;
                lock (m_lock)
                {
                    // Unlike TryGetNotification, an index out of range throws from the list
                    // indexer.
                    notification = m_list[index];
                }
                return notification;
            }
        }

        public void Clear()
        {
            lock (m_lock)
            {
                m_list.Clear();
                m_hitNotifications.Clear();
            }
            FireListChanged();
        }

        public void RemoveAt(int index)
        {
            Notification notification;
            lock (m_lock)
            {
                notification = m_list[index];
                m_hitNotifications.Remove(notification);
                m_list.RemoveAt(index);
            }
            FireListChanged();
        }

        public Notification[] Copy()
        {
            lock (m_lock)
            {
                // Returns a snapshot array that later adds or removes do not change, though its
                // elements are the same notification objects.
                Notification[] list = new Notification[this.Count];
                m_list.CopyTo(list);
                return list;
            }
        }
    }
}
