using System;

namespace GartaZa
{
    public static class TimeSaleDayOfWeek
    {
        /// <summary>
        /// 시간제 상품 WEEK 문자열 인덱스: 월=0 ... 일=6 (7은 공휴일, 호출부에서 처리)
        /// </summary>
        public static int ConvertTimeSaleDayOfWeek(DayOfWeek dayOfWeek)
        {
            return ((int)dayOfWeek + 6) % 7;
        }
    }
}
