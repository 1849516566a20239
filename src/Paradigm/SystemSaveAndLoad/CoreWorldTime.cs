using System;
using System.Collections.Generic;

namespace Paradigm.SystemSaveAndLoad
{
    /// <summary>
    /// Timers on the wall clock: each keeps its end time, so a timer goes on while the game is
    /// closed. result is the time left, zero once it ran out.
    /// </summary>
    public class CoreWorldTime
    {
        [Serializable]
        public class DataTime
        {
            public DateTime endTime;
            public TimeSpan result;
            public int seconds;

            public void CoreUpdate()
            {
                result = endTime > DateTime.Now ? endTime - DateTime.Now : TimeSpan.Zero;
            }
        }

        public List<DataTime> listDataTime = new List<DataTime>();

        public void SetTimer(DateTime endTime)
        {
            DataTime dataTime = new DataTime();
            dataTime.endTime = endTime;
            dataTime.CoreUpdate();
            listDataTime.Add(dataTime);
        }

        public void RefreshTimer(int index, int seconds)
        {
            listDataTime[index].seconds = seconds;
        }

        public void StartTimer(int index)
        {
            listDataTime[index].endTime = DateTime.Now.AddSeconds(listDataTime[index].seconds);
            listDataTime[index].CoreUpdate();
        }

        public void StopTimer(int index)
        {
            listDataTime[index].endTime = DateTime.Now;
            listDataTime[index].CoreUpdate();
        }

        public void CoreUpdate()
        {
            for (int i = 0; i < listDataTime.Count; i++)
            {
                listDataTime[i].CoreUpdate();
            }
        }
    }
}
