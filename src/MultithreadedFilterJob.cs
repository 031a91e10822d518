using System;
using System.Threading;

namespace UlsGump
{
    class MultithreadedFilterJob : IFilterJob
    {
        private FilterJobInfo m_filterJobInfo;

        private ManualResetEvent m_event = new ManualResetEvent(false);

        private FilterJobPreFilterHandler m_preHandler = null;

        private int m_outstandingThreadCount = 0;

        /// <summary>
        /// Queues two workers per processor that all pull from the shared entry source, then blocks
        /// until the last one finishes.
        /// </summary>
        public void DoJob()
        {
            // This job counts as outstanding until every thread is queued, so a thread that
            // finishes early cannot bring the count to zero.
            Interlocked.Increment(ref m_outstandingThreadCount);
            // spawn two threads per processor
            for (int count = 0; count < Environment.ProcessorCount * 2; ++count)
            {
                // mark a thread as outstanding
                Interlocked.Increment(ref m_outstandingThreadCount);
                // spawn the thread
                ThreadPool.QueueUserWorkItem(new WaitCallback(SingleThreadJob));
            }
            if (Interlocked.Decrement(ref m_outstandingThreadCount) == 0)
            {
                this.m_event.Set();
            }

            // wait for the threads to finish
            this.m_event.WaitOne();

            // indicate that the filter is done
            this.FilterJobInfo.Done();
        }

        public FilterJobInfo FilterJobInfo
        {
            get
            {
                return m_filterJobInfo;
            }
            set
            {
                m_filterJobInfo = value;
            }
        }

        public void SetPreFilterHandler(FilterJobPreFilterHandler handler)
        {
            m_preHandler = handler;
        }


        private void SingleThreadJob(object o)
        {
            try
            {
                UlsEntry entry;
                while ((entry = this.FilterJobInfo.GetNextEntry()) != null)
                {
                    if (m_preHandler != null)
                    {
                        m_preHandler(entry, this);
                    }
                    if (this.FilterJobInfo.FilterHolder.Fits(entry))
                    {
                        this.FilterJobInfo.AddTargetEntry(entry);
                    }
                }
            }
            finally
            {
                // Runs even when a worker throws, so DoJob never waits forever.
                if (Interlocked.Decrement(ref m_outstandingThreadCount) == 0)
                {
                    m_event.Set();
                }
            }
        }
    }
}
