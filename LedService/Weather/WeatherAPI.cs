using LedService.Common;
using LedService.Const;

namespace LedService.Weather
{
    /// <summary>
    /// All calls target CommonConst.WeatherServer and return HttpTool's string unparsed, so callers
    /// do their own JSON handling.
    /// </summary>
    public class WeatherAPI
    {
        /// <summary>
        /// 获取七日预报
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public string GetForecast7d(string cityId)
        {
            return GetWeatherJson("/zcc/api/1.0/weather/forecast7d", cityId);
        }

        /// <summary>
        /// 获取实况数据
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public string GetObserve(string cityId)
        {
            return GetWeatherJson("/zcc/api/1.0/weather/observe", cityId);
        }

        /// <summary>
        /// 获取生活指数
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public string GetWeatherindex(string cityId)
        {
            return GetWeatherJson("/zcc/api/1.0/weather/weatherindex", cityId);
        }

        /// <summary>
        /// 获取空气质量数据
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public string GetAir(string cityId)
        {
            return GetWeatherJson("/zcc/api/1.0/weather/air", cityId);
        }

        /// <summary>
        /// 获取空气质量预测数据
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public string GetAQI(string cityId)
        {
            return GetWeatherJson("/zcc/api/1.0/weather/aqi", cityId);
        }

        /// <summary>
        /// 获取预警8种数据
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public string GetAlarminfo(string cityId)
        {
            return GetWeatherJson("/zcc/api/1.0/weather/alarminfo", cityId);
        }

        /// <summary>
        /// 获取城市列表
        /// </summary>
        /// <returns></returns>
        public string GetCitylist()
        {
            // The city list takes no city, so it calls GetResponseJsonExt with the path alone
            // rather than going through GetWeatherJson.
            return HttpTool.GetResponseJsonExt(CommonConst.WeatherServer, "/zcc/api/1.0/weather/cities");
        }

        /// <summary>
        /// 获取天气接口(fun?cityId=...)的json格式数据
        /// </summary>
        /// <returns></returns>
        private string GetWeatherJson(string fun, string cityId)
        {
            // Every per-city endpoint shares the query key "cityId". The value goes to HttpTool
            // unchecked, so null or empty ids are passed on exactly as given.
            return HttpTool.GetResponseJson(CommonConst.WeatherServer, fun, "cityId", cityId);
        }
    }
}
