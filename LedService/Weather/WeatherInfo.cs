/*
 * Holds one day's weather for a city as display strings and fills it piece by piece from parsed
 * service models. SetWeather takes one forecast entry, SetAir takes the air-quality figures,
 * SetAlarminfo appends one alarm per call, and SetWeatherindex routes each life index by its type,
 * rescaling some values through the private Convert methods. Each setter touches only its own
 * fields, so a caller can create the object and call them in any order. Copy overwrites this
 * instance from another one, Dispose sets every field to null, and Copy recreates a null list when
 * the source list is non-null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LedService.Models.Weather;

namespace LedService.Weather
{
    public class WeatherInfo
    {
        /// <summary>
        /// Starts every string as empty and both lists as new empty lists. Fields that no setter
        /// reaches then read as "" rather than null, and SetAlarminfo can append without checking
        /// for a list.
        /// </summary>
        public WeatherInfo()
        {
            this.Date = string.Empty;
            this.CityName = string.Empty;
            this.Meteorology = string.Empty;
            this.MinTemperature = string.Empty;
            this.MaxTemperature = string.Empty;
            this.AirQuality = string.Empty;
            this.PM25 = string.Empty;
            this.AQI = string.Empty;
            this.WindDirection = string.Empty;
            this.WindForce = string.Empty;
            this.Disaster = new List<string>();
            this.WarningLevel = new List<string>();
            this.SendibleTemperatureIndex = string.Empty;
            this.ColdIndex = string.Empty;
            this.PollutionIndex = string.Empty;
            this.CarwashIndex = string.Empty;
            this.AirConditioningIndex = string.Empty;
            this.DressingIndex = string.Empty;
            this.UltravioletRayIndex = string.Empty;
            this.ExerciseIndex = string.Empty;
        }

        public string Date { get; set; }

        public string CityName { get; set; }

        /// <summary>
        /// 气象
        /// </summary>
        public string Meteorology { get; set; }

        /// <summary>
        /// 最低气温
        /// </summary>
        public string MinTemperature { get; set; }

        /// <summary>
        /// 最高气温
        /// </summary>
        public string MaxTemperature { get; set; }

        public string AirQuality { get; set; }

        public string PM25 { get; set; }

        public string AQI { get; set; }

        /// <summary>
        /// 风向
        /// </summary>
        public string WindDirection { get; set; }

        /// <summary>
        /// 风力
        /// </summary>
        public string WindForce { get; set; }

        /// <summary>
        /// 灾害
        /// </summary>
        public IList<string> Disaster { get; set; }

        /// <summary>
        /// 级别
        /// </summary>
        public IList<string> WarningLevel { get; set; }

        /// <summary>
        /// 体感温度指数
        /// </summary>
        public string SendibleTemperatureIndex { get; set; }

        /// <summary>
        /// 感冒指数
        /// </summary>
        public string ColdIndex { get; set; }

        /// <summary>
        /// 污染扩散指数
        /// </summary>
        public string PollutionIndex { get; set; }

        /// <summary>
        /// 洗车适宜指数
        /// </summary>
        public string CarwashIndex { get; set; }

        /// <summary>
        /// 空调开启指数
        /// </summary>
        public string AirConditioningIndex { get; set; }

        /// <summary>
        /// 穿衣指数
        /// </summary>
        public string DressingIndex { get; set; }

        /// <summary>
        /// 紫外线强度指数
        /// </summary>
        public string UltravioletRayIndex { get; set; }

        /// <summary>
        /// 运动指数
        /// </summary>
        public string ExerciseIndex { get; set; }

        /// <summary>
        /// Copies every field from the given instance. Strings are assigned as references, which is
        /// enough because strings are immutable. The two lists are not shared but refilled item by
        /// item, so later changes to the source lists do not reach this object.
        /// </summary>
        public void Copy(WeatherInfo weatherInfo)
        {
            this.Date = weatherInfo.Date;
            this.CityName = weatherInfo.CityName;
            this.Meteorology = weatherInfo.Meteorology;
            this.MinTemperature = weatherInfo.MinTemperature;
            this.MaxTemperature = weatherInfo.MaxTemperature;
            this.AirQuality = weatherInfo.AirQuality;
            this.PM25 = weatherInfo.PM25;
            this.AQI = weatherInfo.AQI;
            this.WindDirection = weatherInfo.WindDirection;
            this.WindForce = weatherInfo.WindForce;

            // A null source list leaves this object's list as it was. Otherwise a null target list
            // is recreated, for example after Dispose, and emptied before copying, so the result
            // holds exactly the source items in the same order.
            if (weatherInfo.Disaster != null)
            {
                if (this.Disaster == null) this.Disaster = new List<string>();
                this.Disaster.Clear();
                foreach (string disaster in weatherInfo.Disaster)
                {   
                    this.Disaster.Add(disaster);
                }
            }
            if (weatherInfo.WarningLevel != null)
            {
                if (this.WarningLevel == null) this.WarningLevel = new List<string>();
                this.WarningLevel.Clear();
                foreach (string warningLevel in weatherInfo.WarningLevel)
                {
                    this.WarningLevel.Add(warningLevel);
                }
            }
            this.SendibleTemperatureIndex = weatherInfo.SendibleTemperatureIndex;
            this.ColdIndex = weatherInfo.ColdIndex;
            this.PollutionIndex = weatherInfo.PollutionIndex;
            this.CarwashIndex = weatherInfo.CarwashIndex;
            this.AirConditioningIndex = weatherInfo.AirConditioningIndex;
            this.DressingIndex = weatherInfo.DressingIndex;
            this.UltravioletRayIndex = weatherInfo.UltravioletRayIndex;
            this.ExerciseIndex = weatherInfo.ExerciseIndex;
        }

        /// <summary>
        /// Sets every field to null. The class lists no interfaces, so this is a plain method and
        /// is not called by a using block.
        /// </summary>
        public void Dispose()
        {
            if (this.Date != null) this.Date = null;
            if (this.CityName != null) this.CityName = null;
            if (this.Meteorology != null) this.Meteorology = null;
            if (this.MinTemperature != null) this.MinTemperature = null;
            if (this.MaxTemperature != null) this.MaxTemperature = null;
            if (this.AirQuality != null) this.AirQuality = null;
            if (this.PM25 != null) this.PM25 = null;
            if (this.AQI != null) this.AQI = null;
            if (this.WindDirection != null) this.WindDirection = null;
            if (this.WindForce != null) this.WindForce = null;
            // The list is cleared before the reference is dropped, so any other holder of the same
            // list object also sees it empty.
            if (this.Disaster != null)
            {
                this.Disaster.Clear();
                this.Disaster = null;
            }
            if (this.WarningLevel != null)
            {
                this.WarningLevel.Clear();
                this.WarningLevel = null;
            }
            if (this.SendibleTemperatureIndex != null) this.SendibleTemperatureIndex = null;
            if (this.ColdIndex != null) this.ColdIndex = null;
            if (this.PollutionIndex != null) this.PollutionIndex = null;
            if (this.CarwashIndex != null) this.CarwashIndex = null;
            if (this.AirConditioningIndex != null) this.AirConditioningIndex = null;
            if (this.DressingIndex != null) this.DressingIndex = null;
            if (this.UltravioletRayIndex != null) this.UltravioletRayIndex = null;
            if (this.ExerciseIndex != null) this.ExerciseIndex = null;
        }

        #region Weather
        /// <summary>
        /// Copies one forecast entry's date, condition, temperatures and wind, along with the given
        /// city name. Air, alarm and index fields are not touched.
        /// </summary>
        public void SetWeather(Forecast7dModel forecast7d, string cityName)
        {
            this.Date = forecast7d.date;
            this.CityName = cityName;
            this.Meteorology = forecast7d.tq1;
            this.MinTemperature = forecast7d.qw1;
            this.MaxTemperature = forecast7d.qw2;
            this.WindDirection = forecast7d.fx1;
            // Removes the 级 character from the wind force, so "3级" becomes "3". A value containing
            // 微风 is then replaced outright by "3".
            this.WindForce = forecast7d.fl1.Replace("级", "");
            if (this.WindForce.Contains("微风"))
            {
                this.WindForce = "3";
            }

            // Keeps MinTemperature from being above MaxTemperature. If qw1 parses higher than qw2,
            // for example qw1 "12" and qw2 "5", the two are swapped to min "5" and max "12". Both
            // must be non-empty for the comparison, and int.Parse throws FormatException when
            // either holds text that is not an integer.
            if (!string.IsNullOrEmpty(forecast7d.qw1)
                && !string.IsNullOrEmpty(forecast7d.qw2)
                && int.Parse(forecast7d.qw1) > int.Parse(forecast7d.qw2))
            {
                this.MinTemperature = forecast7d.qw2;
                this.MaxTemperature = forecast7d.qw1;
            }
        }
        #endregion

        #region Air
        /// <summary>
        /// Stores the grade, PM2.5 and AQI values as given, with no conversion.
        /// </summary>
        public void SetAir(AirDataModel airData)
        {
            this.AirQuality = airData.grade;
            this.PM25 = airData.pm25;
            this.AQI = airData.aqi;
        }
        #endregion

        #region Alarminfo
        /// <summary>
        /// Appends rather than replaces, so each call adds one alarm and Disaster[i] and
        /// WarningLevel[i] stay paired as the type and level of the same alarm. Calling it again
        /// with the same alarm adds a duplicate pair.
        /// </summary>
        public void SetAlarminfo(AlarminfoModel alarminfo)
        {
            this.Disaster.Add(alarminfo.type);
            this.WarningLevel.Add(alarminfo.level);
        }
        #endregion

        #region Weatherindex
        /// <summary>
        /// Routes one life-index entry to its field by its type text, and unknown types fall to the
        /// default and are ignored. The body-feel, dressing and ultraviolet indices are stored
        /// unchanged, while the others go through the Convert methods. A later entry of the same
        /// type overwrites an earlier one.
        /// </summary>
        public void SetWeatherindex(WeatherindexModel weatherindex)
        {
            switch (weatherindex.type)
            {
                default:
                    break;
                case "体感温度":
                    this.SendibleTemperatureIndex = weatherindex.index;
                    break;
                case "感冒":
                    this.ColdIndex = ConvertColdIndex(weatherindex.index);
                    break;
                case "污染":
                    this.PollutionIndex = ConvertPollutionIndex(weatherindex.index);
                    break;
                case "洗车":
                    this.CarwashIndex = ConvertCarwashIndex(weatherindex.index);
                    break;
                case "空调":
                    this.AirConditioningIndex = ConvertAirConditioningIndex(weatherindex.index);
                    break;
                case "穿衣":
                    this.DressingIndex = weatherindex.index;
                    break;
                case "紫外线":
                    this.UltravioletRayIndex = weatherindex.index;
                    break;
                case "运动":
                    this.ExerciseIndex = ConvertExerciseIndex(weatherindex.index);
                    break;
            }
        }

        /// <summary>
        /// 将感冒指数由(1,2,3,5)转换为(1,2,3,4) true，false，较少，常发
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string ConvertColdIndex(string index)
        {
            // Empty or null input gives an empty string. Otherwise 1 and 2 pass through, 3 and 4
            // become 3, and 5 or more becomes 4, so "5" returns "4". Values below 1 are returned
            // unchanged.
            if (string.IsNullOrEmpty(index)) return string.Empty;
            int colIndex = int.Parse(index);
            if (colIndex > 2 && colIndex < 5)
            {
                colIndex = 3;
            }
            else if (colIndex >= 5)
            {
                colIndex = 4;
            }
            return colIndex.ToString();
        }

        /// <summary>
        /// 将污染指数由(1,2,3,4,5)转换成(1,2,4,5,7) 优，良，中等，轻度污染，关闭门窗
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string ConvertPollutionIndex(string index)
        {
            // Maps 3 to 4, 4 to 5 and 5 to 7, and leaves every other value, such as 1, 2 or 6, as
            // it is. So "4" returns "5".
            if (string.IsNullOrEmpty(index)) return string.Empty;
            int polIndex = int.Parse(index);
            if (polIndex == 3)
            {
                polIndex = 4;
            }
            else if (polIndex == 4)
            {
                polIndex = 5;
            }
            else if (polIndex == 5)
            {
                polIndex = 7;
            }
            return polIndex.ToString();
        }

        /// <summary>
        /// 将洗车指数由(1,2,3,4)转换成(1,2,3)  适宜洗车，较适宜洗车，不适宜洗车
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string ConvertCarwashIndex(string index)
        {
            if (string.IsNullOrEmpty(index)) return string.Empty;
            // Shifts the index down by one and folds anything below 2 into 1. So 1 and 2 both give
            // "1", 3 gives "2" and 4 gives "3".
            int wasIndex = int.Parse(index) - 1;
            if (wasIndex < 2)
            {
                wasIndex = 1;
            }
            return wasIndex.ToString();
        }

        /// <summary>
        /// 将空调指数由1,2,3,4,5,6,7转换成1,2,3,4 认真使用空调，适度使用空调，尽量少开空调,尽量不开或不开空调
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string ConvertAirConditioningIndex(string index)
        {
            if (string.IsNullOrEmpty(index)) return string.Empty;
            int airIndex = int.Parse(index);
            // Values above 4 are mirrored as 8 minus the value, so 5 becomes 3, 6 becomes 2 and 7
            // becomes 1. Values 1 to 4 pass through unchanged.
            if (airIndex > 4)
            {
                airIndex = 8 - airIndex;
            }
            return airIndex.ToString();
        }

        /// <summary>
        /// 将运动指数(1,2,3)（较适宜室内，可进行户外活动，室外最适宜）转换成(1,2)（较适宜室内，可进行户外活动）
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private string ConvertExerciseIndex(string index)
        {
            if (string.IsNullOrEmpty(index)) return string.Empty;
            int exeIndex = int.Parse(index);
            // Values above 2 drop by one, so 3 becomes 2, while 1 and 2 stay. Like the other
            // Convert methods, this returns empty for empty input and lets int.Parse throw on text
            // that is not numeric.
            if (exeIndex > 2)
            {
                exeIndex -= 1;
            }
            return exeIndex.ToString();
        }
        #endregion
    }
}
