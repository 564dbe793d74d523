/*
 * Assembles WeatherInfo objects for a city from the weather service and builds a province list
 * from its city list. GetWeatherToday and GetWeatherTriduum request the forecast, air, alarm and
 * life-index endpoints one after another through WeatherAPI, and stop at the first response that
 * is missing or marked Error. They then parse each data payload into its typed model and hand it
 * to a private Set helper, which calls the matching WeatherInfo setter. Today and the following
 * two days are picked out of the forecast list by comparing its date strings with the local clock.
 * GetProvinces turns the nested city list into a province, city and district tree.
 */
using System;
using System.Collections.Generic;
using LedService.Common;
using LedService.Enum;
using LedService.Models.Weather;

namespace LedService.Weather
{
    public class WeatherService
    {
        /// <summary>
        /// Returns null when any of the four requests is missing or reports Error, even if the
        /// others succeeded, so callers have to handle a null result. Otherwise it returns one
        /// WeatherInfo for today.
        /// </summary>
        public WeatherInfo GetWeatherToday(string cityId)
        {
            WeatherInfo weather = null;
            WeatherAPI weatherAPI = new WeatherAPI();

            //判断是否有七天预报
            ResponseModel forecast7dData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetForecast7d(cityId));
            if (forecast7dData == null || forecast7dData.code == CodeKey.Error) return weather;

            //判断是否有空气质量数据
            ResponseModel airData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetAir(cityId));
            if (airData == null || airData.code == CodeKey.Error) return weather;

            //判断是否有预警8种数据
            ResponseModel alarminfoData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetAlarminfo(cityId));
            if (alarminfoData == null || alarminfoData.code == CodeKey.Error) return weather;

            //判断是否有生活指数
            ResponseModel weatherindexData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetWeatherindex(cityId));
            if (weatherindexData == null || weatherindexData.code == CodeKey.Error) return weather;

            // After the early returns, every response is non-null and not Error. The object is
            // built only if at least one response is OK with a data payload, and null is returned
            // when all four payloads are null.
            if ((forecast7dData != null && forecast7dData.code == CodeKey.OK && forecast7dData.data != null) ||
                (airData != null && airData.code == CodeKey.OK && airData.data != null) ||
                (alarminfoData != null && alarminfoData.code == CodeKey.OK && alarminfoData.data != null) ||
                (weatherindexData != null && weatherindexData.code == CodeKey.OK && weatherindexData.data != null))
            {
                weather = new WeatherInfo();

                // Each part is filled only when its payload exists, so a missing section leaves
                // the matching WeatherInfo fields at their empty defaults.
                if (forecast7dData != null && forecast7dData.data != null)
                {
                    // The payload's string form is parsed into the typed model. If that parse
                    // yields null, the helper's null check skips it.
                    SetWeatherToday(HttpTool.ParseJson<Forecast7dDataModel>(forecast7dData.data.ToString()), weather);
                }
                if (airData != null && airData.data != null)
                {
                    SetAir(HttpTool.ParseJson<AirDataModel>(airData.data.ToString()), weather);
                }
                if (alarminfoData != null && alarminfoData.data != null)
                {
                    SetAlarminfo(HttpTool.ParseJson<AlarminfoDataModel>(alarminfoData.data.ToString()), weather);
                }
                if (weatherindexData != null && weatherindexData.data != null)
                {
                    SetWeatherindex(HttpTool.ParseJson<WeatherindexDataModel>(weatherindexData.data.ToString()), weather);
                }
            }

            return weather;
        }

        /// <summary>
        /// 获取今天和明天两天天气
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public IList<WeatherInfo> GetWeatherTriduum(string cityId)
        {
            // Returns an empty list on the same early failures as GetWeatherToday. Otherwise the
            // list holds today first, then tomorrow and the day after. When the forecast is OK
            // with data it has three entries; otherwise it has at most one.
            IList<WeatherInfo> weatherDays = new List<WeatherInfo>();
            WeatherAPI weatherAPI = new WeatherAPI();

            //判断是否有七天预报
            ResponseModel forecast7dData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetForecast7d(cityId));
            if (forecast7dData == null || forecast7dData.code == CodeKey.Error) return weatherDays;

            //判断是否有空气质量数据
            ResponseModel airData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetAir(cityId));
            if (airData == null || airData.code == CodeKey.Error) return weatherDays;

            //判断是否有预警8种数据
            ResponseModel alarminfoData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetAlarminfo(cityId));
            if (alarminfoData == null || alarminfoData.code == CodeKey.Error) return weatherDays;

            //判断是否有生活指数
            ResponseModel weatherindexData = HttpTool.ParseJson<ResponseModel>(weatherAPI.GetWeatherindex(cityId));
            if (weatherindexData == null || weatherindexData.code == CodeKey.Error) return weatherDays;

            if ((forecast7dData != null && forecast7dData.code == CodeKey.OK && forecast7dData.data != null) ||
                (airData != null && airData.code == CodeKey.OK && airData.data != null) ||
                (alarminfoData != null && alarminfoData.code == CodeKey.OK && alarminfoData.data != null) ||
                (weatherindexData != null && weatherindexData.code == CodeKey.OK && weatherindexData.data != null))
            {
                // Today's entry is built exactly as in GetWeatherToday, from all four payloads.
                WeatherInfo weatherToday = new WeatherInfo();

                if (forecast7dData != null && forecast7dData.data != null)
                {
                    SetWeatherToday(HttpTool.ParseJson<Forecast7dDataModel>(forecast7dData.data.ToString()), weatherToday);
                }
                if (airData != null && airData.data != null)
                {
                    SetAir(HttpTool.ParseJson<AirDataModel>(airData.data.ToString()), weatherToday);
                }
                if (alarminfoData != null && alarminfoData.data != null)
                {
                    SetAlarminfo(HttpTool.ParseJson<AlarminfoDataModel>(alarminfoData.data.ToString()), weatherToday);
                }
                if (weatherindexData != null && weatherindexData.data != null)
                {
                    SetWeatherindex(HttpTool.ParseJson<WeatherindexDataModel>(weatherindexData.data.ToString()), weatherToday);
                }

                weatherDays.Add(weatherToday);
            }

            // Tomorrow and the day after come only from the forecast payload, which is parsed a
            // second time here, so their air, alarm and index fields stay empty.
            if ((forecast7dData != null && forecast7dData.code == CodeKey.OK && forecast7dData.data != null))
            {
                WeatherInfo weatherTomorrow = new WeatherInfo();
                WeatherInfo weatherTheDayAfterTomorrow = new WeatherInfo();

                // SetWeatherTwoDays expects exactly this two-element list, with tomorrow at index
                // 0 and the day after at index 1. The objects are added to the result afterwards,
                // so they appear in the list even if no forecast date matched and their fields
                // stayed empty.
                IList<WeatherInfo> weatherTwoDays = new List<WeatherInfo>();
                weatherTwoDays.Add(weatherTomorrow);
                weatherTwoDays.Add(weatherTheDayAfterTomorrow);

                SetWeatherTwoDays(HttpTool.ParseJson<Forecast7dDataModel>(forecast7dData.data.ToString()), weatherTwoDays);
                weatherDays.Add(weatherTomorrow);
                weatherDays.Add(weatherTheDayAfterTomorrow);
            }

            return weatherDays;
        }

        /// <summary>
        /// Requests the city list and returns an empty list unless the response is OK and its data
        /// list is exactly of type List&lt;CityDataModel&gt;. The GetType comparison rejects any
        /// other list type, including subclasses.
        /// </summary>
        public IList<ProvinceInfo> GetProvinces()
        {
            IList<ProvinceInfo> provinces = new List<ProvinceInfo>();
            WeatherAPI weatherAPI = new WeatherAPI();

            CityResponseModel cityResponse = HttpTool.ParseJson<CityResponseModel>(weatherAPI.GetCitylist());
            if (cityResponse != null && cityResponse.code == CodeKey.OK && cityResponse.data != null
                && cityResponse.data.list != null && cityResponse.data.list.GetType() == typeof(List<CityDataModel>))
            {
                List<CityDataModel> listProvince = cityResponse.data.list as List<CityDataModel>;
                foreach (CityDataModel cityData in listProvince)
                {
                    ProvinceInfo provinceInfo = new ProvinceInfo();
                    provinceInfo.ID = cityData.cityId;
                    provinceInfo.Name = cityData.name;
                    // For these six IDs, the province entry itself becomes the only CityInfo and
                    // its direct children become districts, giving two levels.
                    if (cityData.cityId == "CH01" || cityData.cityId == "CH02" || cityData.cityId == "CH03"
                        || cityData.cityId == "CH04" || cityData.cityId == "CH32" || cityData.cityId == "CH33")
                    {
                        CityInfo cityInfo = new CityInfo();
                        cityInfo.ID = cityData.cityId;
                        cityInfo.Name = cityData.name;
                        foreach (CityDataModel districtData in cityData.list)
                        {
                            DistrictInfo districtInfo = new DistrictInfo();
                            districtInfo.ID = districtData.cityId;
                            districtInfo.Name = districtData.name;
                            cityInfo.DistrictInfos.Add(districtInfo);
                        }
                        provinceInfo.CityInfos.Add(cityInfo);
                    }
                    else
                    {
                        // For every other province, the children are cities and the grandchildren
                        // are districts, giving three levels.
                        foreach (CityDataModel cityDataTmp in cityData.list)
                        {
                            CityInfo cityInfo = new CityInfo();
                            cityInfo.ID = cityDataTmp.cityId;
                            cityInfo.Name = cityDataTmp.name;
                            foreach (CityDataModel districtData in cityDataTmp.list)
                            {
                                DistrictInfo districtInfo = new DistrictInfo();
                                districtInfo.ID = districtData.cityId;
                                districtInfo.Name = districtData.name;
                                cityInfo.DistrictInfos.Add(districtInfo);
                            }
                            provinceInfo.CityInfos.Add(cityInfo);
                        }
                    }
                    provinces.Add(provinceInfo);
                }
            }

            return provinces;
        }

        /// <summary>
        /// Looks for the forecast entry whose date equals today's local date in yyyy-MM-dd format
        /// and applies the first match. If nothing matches, the WeatherInfo keeps its empty date,
        /// city name and forecast fields.
        /// </summary>
        private void SetWeatherToday(Forecast7dDataModel forecast7dData, WeatherInfo weather)
        {
            if (forecast7dData != null && weather != null)
            {
                string date = DateTime.Now.ToString("yyyy-MM-dd");
                for (int i = 0; i < forecast7dData.list.Count; i++)
                {
                    Forecast7dModel forecast7d = forecast7dData.list[i];
                    if (forecast7d.date == date)
                    {
                        weather.SetWeather(forecast7d, forecast7dData.cityName);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the list has exactly two non-null entries. Tomorrow and the day
        /// after are computed from the local clock with AddDays, which also rolls over month and
        /// year ends.
        /// </summary>
        private void SetWeatherTwoDays(Forecast7dDataModel forecast7dData, IList<WeatherInfo> weatherTwoDays)
        {
            if (forecast7dData != null && weatherTwoDays != null && weatherTwoDays.Count == 2)
            {
                WeatherInfo weatherTomorrow = weatherTwoDays[0];
                WeatherInfo weatherTheDayAfterTomorrow = weatherTwoDays[1];
                if (weatherTomorrow != null && weatherTheDayAfterTomorrow != null)
                {
                    string tomorrow = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                    string theDayAfterTomorrow = DateTime.Now.AddDays(2).ToString("yyyy-MM-dd");
                    // The loop does not stop at a match, so if the forecast lists the same date
                    // twice, the later entry wins.
                    for (int i = 0; i < forecast7dData.list.Count; i++)
                    {
                        Forecast7dModel forecast7d = forecast7dData.list[i];
                        if (forecast7d.date == tomorrow)
                        {
                            weatherTomorrow.SetWeather(forecast7d, forecast7dData.cityName);
                        }
                        else if (forecast7d.date == theDayAfterTomorrow)
                        {
                            weatherTheDayAfterTomorrow.SetWeather(forecast7d, forecast7dData.cityName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Skips a null parse result or target before delegating to WeatherInfo.SetAir.
        /// </summary>
        private void SetAir(AirDataModel airData, WeatherInfo weather)
        {
            if (airData != null && weather != null)
            {
                weather.SetAir(airData);
            }
        }

        /// <summary>
        /// Applies every alarm in list order, so the WeatherInfo lists receive the alarms in that
        /// order. An empty list adds nothing and leaves both lists empty.
        /// </summary>
        private void SetAlarminfo(AlarminfoDataModel alarminfoData, WeatherInfo weather)
        {
            if (alarminfoData != null && weather != null)
            {
                for (int i = 0; i < alarminfoData.list.Count; i++)
                {
                    AlarminfoModel alarminfo = alarminfoData.list[i];
                    weather.SetAlarminfo(alarminfo);
                }
            }
        }

        /// <summary>
        /// Feeds each index entry to WeatherInfo.SetWeatherindex in list order, so when a type
        /// repeats, the last entry wins.
        /// </summary>
        private void SetWeatherindex(WeatherindexDataModel weatherindexData, WeatherInfo weather)
        {
            if (weatherindexData != null && weather != null)
            {
                for (int i = 0; i < weatherindexData.list.Count; i++)
                {
                    WeatherindexModel weatherindex = weatherindexData.list[i];
                    weather.SetWeatherindex(weatherindex);
                }
            }
        }
    }
}
