/*
 * Plain holder for one punch: an ID, a direction string and the punch's date and time.
 */
using System;

namespace MelnoLio.Abstraction.PunchManager
{
   public  class GetPunchManager: IGetPunchManager
    {
        public int ID { get; set; }
        public string PunchDirection { get; set; }
        public DateTime PunchDateTime { get; set; }
    }
}
