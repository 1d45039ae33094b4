using System;

namespace PeldaRio.DataModel
{
    /// <summary>Hearts and the seconds until the next one refills.</summary>
    [Serializable]
    public class HeartInfo : HttpResponse
    {
        public int heart;
        public double timeCoolDown;
    }
}
