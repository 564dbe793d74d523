/*
 * Lays out a weather panel for an LED element. Each enabled weather item is rendered to a
 * temporary bitmap only to measure it; then the item rectangles are placed either side by side or
 * stacked, depending on the line style. Draw is the entry point. It picks today's and the next two
 * days' WeatherInfo by date string and calls the private Draw* helpers, each of which returns a
 * measured bitmap and fills frames through ref parameters. Draw then moves those frames into panel
 * coordinates, with warnings laid out as their own centred page, and reports content width and
 * page count through ref parameters. The returned bitmap is only the element's area filled with
 * its back color; the placement result is the list of frame arrays, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using LedModel.Const;
using LedModel.Enum;
using LedModel.Foundation;

using LedService.Weather;

namespace LedModel.Element.Weather
{
    /// <summary>
    /// Weather background element built on LedEWeather. It adds only the private Gap spacing and
    /// the layout logic, and takes Width, Height, BackColor and the DataType fields from its base
    /// types.
    /// </summary>
    public class LedWeatherBackground : LedEWeather
    {
        /// <summary>
        /// Sets the base-class fields that mark this element's data as the weather background and
        /// its coordinate mode as aligned. Gap starts at 5 pixels, the spacing used between
        /// laid-out items and between the parts of the air-quality and wind items.
        /// </summary>
        public LedWeatherBackground()
        {
            DataType = LedElementDataType.Weather_Background;

            DataCoordinateMode = LedElementDataCoordinateMode.Aligned;

            Gap = 5;
        }

        /// <summary>
        /// Horizontal spacing in pixels. It is used between neighbouring items in single-line mode,
        /// between the parts inside the air-quality and wind bitmaps, and between tomorrow and the
        /// day after inside twoDaysFrame. Being private, it is set only by the constructor and by
        /// Copy.
        /// </summary>
        private Int32 Gap { get; set; }

        /// <summary>
        /// Copies the base state first, then Gap. The argument must be a LedWeatherBackground: the
        /// as-cast yields null for any other type, and reading t.Gap then throws a
        /// NullReferenceException after base.Copy has already run.
        /// </summary>
        public override void Copy(LedElement element)
        {
            base.Copy(element);
            LedWeatherBackground t = element as LedWeatherBackground;
            Gap = t.Gap;
        }

        /// <summary>
        /// Computes the layout for the given line style and returns a Width by Height bitmap filled
        /// with BackColor. Through ref it returns elementsFrame (22 frame arrays in a fixed order),
        /// width (the content width of the wider page) and pageCount (1 or 2). Layout runs only
        /// when elementProperties has exactly 16 entries; otherwise every frame stays an empty
        /// rectangle, both warning arrays stay null, width is 0 and pageCount is 1. One font is
        /// shared by all items, while each property supplies its own Enabled flag and ForeColor.
        /// </summary>
        public Bitmap Draw(LedWeatherLineStyle lineStyle, Font font, String cityName, List<LedWeatherElementProperty> elementProperties, IList<WeatherInfo> weatherInfos, ref List<Rectangle[]> elementsFrame, ref Int32 width, ref Int32 pageCount)
        {
            // The background bitmap gets only the colour fill, and no item text is drawn onto it.
            // The Graphics object is disposed right away because nothing else is painted here. The
            // bitmap itself leaves the method as the return value.
            Bitmap bitmap = new Bitmap(Width, Height);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.Clear(BackColor);
            graphics.Dispose();

            // These are the values reported when layout is skipped or nothing qualifies for a
            // second page: one page and zero content width.
            pageCount = 1;
            width = 0;

            // A new list is always created, so whatever the caller passed in by ref is discarded
            // before any entries are added.
            elementsFrame = new List<Rectangle[]>();

            // Every frame starts as an empty rectangle at (0,0). Frames of disabled items keep
            // that value and are still added to elementsFrame, so each slot is present whichever
            // items are enabled.
            Rectangle cityFrame = new Rectangle();
            Rectangle twoDaysFrame = new Rectangle();
            Rectangle tomorrowFrame = new Rectangle();
            Rectangle dayAfterTomorrowFrame = new Rectangle();
            Rectangle separatorFrame = new Rectangle();
            Rectangle meteorologyFrame = new Rectangle();
            Rectangle temperatureFrame = new Rectangle();
            Rectangle temperatureUnitFrame = new Rectangle();
            Rectangle airQualityFrame = new Rectangle();
            Rectangle pm25Frame = new Rectangle();
            Rectangle aqiFrame = new Rectangle();
            Rectangle windDirectionFrame = new Rectangle();
            Rectangle windForceFrame = new Rectangle();
            Rectangle windForceUnitFrame = new Rectangle();

            // The warning frames are arrays because there can be several warnings at once. They
            // stay null unless DrawDisasterWarningLevel assigns them, and a null is passed through
            // to elementsFrame as it is.
            Rectangle[] disasterFrame = null;
            Rectangle[] warningLevelFrame = null;

            Rectangle sendibleTemperatureIndexFrame = new Rectangle();
            Rectangle coldIndexFrame = new Rectangle();
            Rectangle pollutionIndexFrame = new Rectangle();
            Rectangle carwashIndexFrame = new Rectangle();
            Rectangle airConditioningIndexFrame = new Rectangle();
            Rectangle dressingIndexFrame = new Rectangle();
            Rectangle ultravioletRayIndexFrame = new Rectangle();
            Rectangle exerciseIndexFrame = new Rectangle();

            // The properties are read by fixed position below, so exactly 16 entries are required.
            // Any other count skips the whole layout; a shorter list would otherwise throw on
            // those indexes.
            if (elementProperties.Count == 16)
            {
                // Dates are compared as yyyy-MM-dd strings taken from the local clock: today, one
                // day ahead and two days ahead. If today is day D, the three strings are for D,
                // D+1 and D+2. yesterdayDate holds the date one day ahead and feeds
                // tomorrowWeatherInfo, and dayAfterYesterdayDate holds the date two days ahead.
                String todayDate = DateTime.Now.ToString("yyyy-MM-dd");
                String yesterdayDate = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd");
                String dayAfterYesterdayDate = DateTime.Now.AddDays(2).ToString("yyyy-MM-dd");

                // Any of the three may stay null when no entry matches its date. The Draw helpers
                // treat a null info as missing data and fall back to placeholders or to no
                // warnings.
                WeatherInfo todayWeatherInfo = null;
                WeatherInfo tomorrowWeatherInfo = null;
                WeatherInfo dayAfterTomorrowWeatherInfo = null;
                if (weatherInfos != null && weatherInfos.Count > 0)
                {
                    // The scan is linear with no early exit, so when several entries share a date
                    // the last one wins. Entries for any other date are ignored. A Date string
                    // must match the yyyy-MM-dd text exactly to be picked.
                    for (Int32 i = 0; i < weatherInfos.Count; i++)
                    {
                        String date = weatherInfos[i].Date;
                        if (date == todayDate)
                        {
                            todayWeatherInfo = weatherInfos[i];
                        }
                        else if (date == yesterdayDate)
                        {
                            tomorrowWeatherInfo = weatherInfos[i];
                        }
                        else if (date == dayAfterYesterdayDate)
                        {
                            dayAfterTomorrowWeatherInfo = weatherInfos[i];
                        }
                    }
                }

                // Fixed mapping of positions to items. Index 1 (twoDaysProperty) drives both
                // tomorrow and the day after, and index 2 is the separator. This order differs
                // from the order in which elementsFrame is filled at the end of the method.
                LedWeatherElementProperty cityProperty = elementProperties[0];
                LedWeatherElementProperty twoDaysProperty = elementProperties[1];
                LedWeatherElementProperty separatorProperty = elementProperties[2];
                LedWeatherElementProperty meteorologyProperty = elementProperties[3];
                LedWeatherElementProperty temperatureProperty = elementProperties[4];
                LedWeatherElementProperty airQualityProperty = elementProperties[5];
                LedWeatherElementProperty windDirectionForceProperty = elementProperties[6];
                LedWeatherElementProperty disasterProperty = elementProperties[7];
                LedWeatherElementProperty sendibleTemperatureIndexProperty = elementProperties[8];
                LedWeatherElementProperty coldIndexProperty = elementProperties[9];
                LedWeatherElementProperty pollutionIndexProperty = elementProperties[10];
                LedWeatherElementProperty carwashIndexProperty = elementProperties[11];
                LedWeatherElementProperty airConditioningIndexProperty = elementProperties[12];
                LedWeatherElementProperty dressingIndexProperty = elementProperties[13];
                LedWeatherElementProperty ultravioletRayIndexProperty = elementProperties[14];
                LedWeatherElementProperty exerciseIndexProperty = elementProperties[15];

                // All helpers except the two-day ones receive today's info. Order matters in one
                // place: DrawTemperature must run before DrawTomorrow, because DrawTomorrow sizes
                // temperatureFrame only when DrawTemperature left it empty. Each helper places its
                // frames relative to its own bitmap with origin (0,0), and the layout below moves
                // them onto the panel.
                Bitmap cityBitmap = DrawCity(font, cityName, cityProperty, todayWeatherInfo, ref cityFrame);
                Bitmap meteorologyBitmap = DrawMeteorology(font, meteorologyProperty, todayWeatherInfo, ref meteorologyFrame);
                Bitmap temperatureBitmap = DrawTemperature(font, temperatureProperty, todayWeatherInfo, ref temperatureFrame, ref temperatureUnitFrame);
                Bitmap airQualityBitmap = DrawAirQuality(font, airQualityProperty, todayWeatherInfo, ref airQualityFrame, ref pm25Frame, ref aqiFrame);
                Bitmap windDirectionForceBitmap = DrawWindDirectionForce(font, windDirectionForceProperty, todayWeatherInfo, ref windDirectionFrame, ref windForceFrame, ref windForceUnitFrame);
                Bitmap sendibleTemperatureIndexBitmap = DrawSendibleTemperatureIndex(font, sendibleTemperatureIndexProperty, todayWeatherInfo, ref sendibleTemperatureIndexFrame);
                Bitmap coldIndexBitmap = DrawColdIndex(font, coldIndexProperty, todayWeatherInfo, ref coldIndexFrame);
                Bitmap pollutionIndexBitmap = DrawPollutionIndex(font, pollutionIndexProperty, todayWeatherInfo, ref pollutionIndexFrame);
                Bitmap carwashIndexBitmap = DrawCarwashIndex(font, carwashIndexProperty, todayWeatherInfo, ref carwashIndexFrame);
                Bitmap airConditioningIndexBitmap = DrawAirConditioningIndex(font, airConditioningIndexProperty, todayWeatherInfo, ref airConditioningIndexFrame);
                Bitmap dressingIndexBitmap = DrawDressingIndex(font, dressingIndexProperty, todayWeatherInfo, ref dressingIndexFrame);
                Bitmap ultravioletRayIndexBitmap = DrawUltravioletRayIndex(font, ultravioletRayIndexProperty, todayWeatherInfo, ref ultravioletRayIndexFrame);
                Bitmap exerciseIndexBitmap = DrawExerciseIndex(font, exerciseIndexProperty, todayWeatherInfo, ref exerciseIndexFrame);
                Bitmap tomorrowBitmap = DrawTomorrow(font, twoDaysProperty, tomorrowWeatherInfo, ref tomorrowFrame, ref temperatureFrame);
                Bitmap dayAfterTomorrowBitmap = DrawDayAfterTomorrow(font, twoDaysProperty, dayAfterTomorrowWeatherInfo, ref dayAfterTomorrowFrame);
                // Passing the null warning arrays by ref lets the helper allocate them with one
                // entry per warning, which the warning layout loops later index by position.
                IList<Bitmap> disasterWarningLevelBitmaps = DrawDisasterWarningLevel(font, disasterProperty, todayWeatherInfo, ref disasterFrame, ref warningLevelFrame);
                // The separator takes no weather info. It is only measured here; later its Y is
                // adjusted while its X stays 0.
                Bitmap separatorBitmap = DrawSeparator(font, separatorProperty, ref separatorFrame);

                // A disabled item's size stays 0×0. It then adds nothing to widths or heights and
                // drops out of the item counts below.
                Size citySize = new Size(0, 0);
                Size meteorologySize = new Size(0, 0);
                Size temperatureSize = new Size(0, 0);
                Size airQualitySize = new Size(0, 0);
                Size windDirectionForceSize = new Size(0, 0);
                Size tomorrowSize = new Size(0, 0);
                Size dayAfterTomorrowSize = new Size(0, 0);
                Size disasterWarningLevelSize = new Size(0, 0);
                Size separatorSize = new Size(0, 0);
                Size sendibleTemperatureIndexSize = new Size(0, 0);
                Size coldIndexSize = new Size(0, 0);
                Size pollutionIndexSize = new Size(0, 0);
                Size carwashIndexSize = new Size(0, 0);
                Size airConditioningIndexSize = new Size(0, 0);
                Size dressingIndexSize = new Size(0, 0);
                Size ultravioletRayIndexSize = new Size(0, 0);
                Size exerciseIndexSize = new Size(0, 0);
                Int32 pageOneWidth = 0;
                Int32 pageOneHeight = 0;
                Int32 pageTwoWidth = 0;
                Int32 pageTwoHeight = 0;
                // Sizes are copied out because all these bitmaps are disposed at the end of the
                // layout. Disabled helpers return null, so their sizes keep the 0×0 default.
                if (cityBitmap != null)
                {
                    citySize = cityBitmap.Size;
                }
                if (meteorologyBitmap != null)
                {
                    meteorologySize = meteorologyBitmap.Size;
                }
                if (temperatureBitmap != null)
                {
                    temperatureSize = temperatureBitmap.Size;
                }
                if (airQualityBitmap != null)
                {
                    airQualitySize = airQualityBitmap.Size;
                }
                if (windDirectionForceBitmap != null)
                {
                    windDirectionForceSize = windDirectionForceBitmap.Size;
                }
                if (sendibleTemperatureIndexBitmap != null)
                {
                    sendibleTemperatureIndexSize = sendibleTemperatureIndexBitmap.Size;
                }
                if (coldIndexBitmap != null)
                {
                    coldIndexSize = coldIndexBitmap.Size;
                }
                if (pollutionIndexBitmap != null)
                {
                    pollutionIndexSize = pollutionIndexBitmap.Size;
                }
                if (carwashIndexBitmap != null)
                {
                    carwashIndexSize = carwashIndexBitmap.Size;
                }
                if (airConditioningIndexBitmap != null)
                {
                    airConditioningIndexSize = airConditioningIndexBitmap.Size;
                }
                if (dressingIndexBitmap != null)
                {
                    dressingIndexSize = dressingIndexBitmap.Size;
                }
                if (ultravioletRayIndexBitmap != null)
                {
                    ultravioletRayIndexSize = ultravioletRayIndexBitmap.Size;
                }
                if (exerciseIndexBitmap != null)
                {
                    exerciseIndexSize = exerciseIndexBitmap.Size;
                }
                if (tomorrowBitmap != null)
                {
                    tomorrowSize = tomorrowBitmap.Size;
                }
                if (dayAfterTomorrowBitmap != null)
                {
                    dayAfterTomorrowSize = dayAfterTomorrowBitmap.Size;
                }

                // Single line: all enabled items go in one row, left to right in the order below,
                // each centred vertically in Height with Gap between neighbours. The total width
                // is computed up front as the sum of item widths plus (number of items with
                // nonzero width − 1) × Gap. With items 40, 30 and 50 wide and Gap 5, width = 120 +
                // 2 × 5 = 130. When nothing is enabled the count is 0 and the product is −Gap.
                if (lineStyle == LedWeatherLineStyle.Singleline)
                {
                    // 计算总宽度
                    width = citySize.Width
                            + meteorologySize.Width
                            + temperatureSize.Width
                            + airQualitySize.Width
                            + windDirectionForceSize.Width
                            + sendibleTemperatureIndexSize.Width
                            + coldIndexSize.Width
                            + pollutionIndexSize.Width
                            + carwashIndexSize.Width
                            + airConditioningIndexSize.Width
                            + dressingIndexSize.Width
                            + ultravioletRayIndexSize.Width
                            + exerciseIndexSize.Width
                            + tomorrowSize.Width
                            + dayAfterTomorrowSize.Width
                            + ((citySize.Width > 0 ? 1 : 0) + (meteorologySize.Width > 0 ? 1 : 0) + (temperatureSize.Width > 0 ? 1 : 0) + (airQualitySize.Width > 0 ? 1 : 0) + (windDirectionForceSize.Width > 0 ? 1 : 0) + (sendibleTemperatureIndexSize.Width > 0 ? 1 : 0) + (coldIndexSize.Width > 0 ? 1 : 0) + (pollutionIndexSize.Width > 0 ? 1 : 0) + (carwashIndexSize.Width > 0 ? 1 : 0) + (airConditioningIndexSize.Width > 0 ? 1 : 0) + (dressingIndexSize.Width > 0 ? 1 : 0) + (ultravioletRayIndexSize.Width > 0 ? 1 : 0) + (exerciseIndexSize.Width > 0 ? 1 : 0) + (tomorrowSize.Width > 0 ? 1 : 0) + (dayAfterTomorrowSize.Width > 0 ? 1 : 0) - 1) * Gap;
                    // 页面宽度小于0
                    if (width < 0)
                    {
                        // Reached only when no item has width: (0 − 1) × Gap gives −5 with the
                        // default Gap, and the result is clamped to 0.
                        width = 0;
                    }

                    // 生活指数项
                    //
                    // 显示城市名称
                    if (cityBitmap != null)
                    {
                        // pageOneHeight is reused as the current item's top, (Height − item
                        // height) / 2 with integer division: Height 32 and a 15-pixel item give 8.
                        // An item taller than Height gets a negative top. pageOneWidth is the
                        // running left edge and starts at 0, so the first enabled item starts at X
                        // 0.
                        pageOneHeight = (Height - cityBitmap.Height) / 2;
                        // The frame's own X, its offset inside the item bitmap (0 here), is
                        // shifted by the running left edge. Y is replaced rather than added, since
                        // every helper leaves inner Y at 0.
                        cityFrame.Location = new Point(cityFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (citySize.Width + Gap);
                    }
                    // 显示天气情况
                    if (meteorologyBitmap != null)
                    {
                        pageOneHeight = (Height - meteorologyBitmap.Height) / 2;
                        // Same three steps for every item: centre vertically, shift by the running
                        // edge, then advance that edge by the item width plus Gap. After the last
                        // item the edge equals width + Gap.
                        meteorologyFrame.Location = new Point(meteorologyFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (meteorologySize.Width + Gap);
                    }
                    // 显示温度情况
                    if (temperatureBitmap != null)
                    {
                        // Both temperature frames get the same shift, so the unit frame keeps its
                        // offset after the min/max text. temperatureFrame covers only a '0'-sized
                        // box at the item's left edge.
                        pageOneHeight = (Height - temperatureBitmap.Height) / 2;
                        temperatureFrame.Location = new Point(temperatureFrame.X + pageOneWidth, pageOneHeight);
                        temperatureUnitFrame.Location = new Point(temperatureUnitFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (temperatureSize.Width + Gap);
                    }
                    // 显示空气质量情况
                    if (airQualityBitmap != null)
                    {
                        pageOneHeight = (Height - airQualityBitmap.Height) / 2;
                        // The three air-quality frames keep their inner offsets, which already
                        // include the Gap between parts. The label, pm25 and aqi parts therefore
                        // stay in the order and spacing in which they were composed.
                        airQualityFrame.Location = new Point(airQualityFrame.X + pageOneWidth, pageOneHeight);
                        aqiFrame.Location = new Point(aqiFrame.X + pageOneWidth, pageOneHeight);
                        pm25Frame.Location = new Point(pm25Frame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (airQualitySize.Width + Gap);
                    }
                    // 显示风向、风力情况
                    if (windDirectionForceBitmap != null)
                    {
                        // windForceFrame carries the size of a '0' glyph set by
                        // DrawWindDirectionForce, so after the shift it marks where the force text
                        // starts, not its full extent.
                        pageOneHeight = (Height - windDirectionForceBitmap.Height) / 2;
                        windDirectionFrame.Location = new Point(windDirectionFrame.X + pageOneWidth, pageOneHeight);
                        windForceFrame.Location = new Point(windForceFrame.X + pageOneWidth, pageOneHeight);
                        windForceUnitFrame.Location = new Point(windForceUnitFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (windDirectionForceSize.Width + Gap);
                    }
                    // 显示当体感温度情况
                    if (sendibleTemperatureIndexBitmap != null)
                    {
                        // The eight index items are single-text items whose frames start at (0,0),
                        // so each lands exactly at the running edge.
                        pageOneHeight = (Height - sendibleTemperatureIndexBitmap.Height) / 2;
                        sendibleTemperatureIndexFrame.Location = new Point(sendibleTemperatureIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (sendibleTemperatureIndexSize.Width + Gap);
                    }
                    // 显示当感冒指数情况
                    if (coldIndexBitmap != null)
                    {
                        pageOneHeight = (Height - coldIndexBitmap.Height) / 2;
                        coldIndexFrame.Location = new Point(coldIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (coldIndexSize.Width + Gap);
                    }
                    // 显示当污染指数情况
                    if (pollutionIndexBitmap != null)
                    {
                        pageOneHeight = (Height - pollutionIndexBitmap.Height) / 2;
                        pollutionIndexFrame.Location = new Point(pollutionIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (pollutionIndexSize.Width + Gap);
                    }
                    // 显示当洗车指数情况
                    if (carwashIndexBitmap != null)
                    {
                        pageOneHeight = (Height - carwashIndexBitmap.Height) / 2;
                        carwashIndexFrame.Location = new Point(carwashIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (carwashIndexSize.Width + Gap);
                    }
                    // 显示当空调开启指数情况
                    if (airConditioningIndexBitmap != null)
                    {
                        pageOneHeight = (Height - airConditioningIndexBitmap.Height) / 2;
                        airConditioningIndexFrame.Location = new Point(airConditioningIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (airConditioningIndexSize.Width + Gap);
                    }
                    // 显示当穿衣指数情况
                    if (dressingIndexBitmap != null)
                    {
                        pageOneHeight = (Height - dressingIndexBitmap.Height) / 2;
                        dressingIndexFrame.Location = new Point(dressingIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (dressingIndexSize.Width + Gap);
                    }
                    // 显示当紫外线指数情况
                    if (ultravioletRayIndexBitmap != null)
                    {
                        pageOneHeight = (Height - ultravioletRayIndexBitmap.Height) / 2;
                        ultravioletRayIndexFrame.Location = new Point(ultravioletRayIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (ultravioletRayIndexSize.Width + Gap);
                    }
                    // 显示当运动指数情况
                    if (exerciseIndexBitmap != null)
                    {
                        pageOneHeight = (Height - exerciseIndexBitmap.Height) / 2;
                        exerciseIndexFrame.Location = new Point(exerciseIndexFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (exerciseIndexSize.Width + Gap);
                    }
                    // 显示明天情况
                    if (tomorrowBitmap != null)
                    {
                        // Tomorrow and the day after come last in the row, after all index items.
                        pageOneHeight = (Height - tomorrowBitmap.Height) / 2;
                        // twoDaysFrame starts where tomorrow starts. Its size is set in the next
                        // block, which runs together with this one because both bitmaps depend on
                        // the same twoDaysProperty.Enabled.
                        tomorrowFrame.Location = new Point(tomorrowFrame.X + pageOneWidth, pageOneHeight);
                        twoDaysFrame.Location = tomorrowFrame.Location;
                        // 更新坐标
                        pageOneWidth += (tomorrowSize.Width + Gap);
                    }
                    // 显示后天情况
                    if (dayAfterTomorrowBitmap != null)
                    {
                        // After this step twoDaysFrame spans both day items side by side: tomorrow
                        // width + Gap + day-after width, with the taller of the two heights. For
                        // widths 90 and 95 and Gap 5 that is 190 wide.
                        pageOneHeight = (Height - dayAfterTomorrowBitmap.Height) / 2;
                        dayAfterTomorrowFrame.Location = new Point(dayAfterTomorrowFrame.X + pageOneWidth, pageOneHeight);
                        // 更新坐标
                        pageOneWidth += (dayAfterTomorrowSize.Width + Gap);
                        // 获取明天后天情况总大小
                        twoDaysFrame.Size = new Size(tomorrowFrame.Width + dayAfterTomorrowFrame.Width + Gap, tomorrowFrame.Height > dayAfterTomorrowFrame.Height ? tomorrowFrame.Height : dayAfterTomorrowFrame.Height);
                    }

                    // The item pass is done and width was already computed, so the counters are
                    // reset and reused for the warning page. pageTwoWidth and pageTwoHeight
                    // collect its total size, and pageOneWidth and pageOneHeight become its
                    // centring offsets.
                    pageOneWidth = 0;
                    pageOneHeight = 0;
                    pageTwoWidth = 0;
                    pageTwoHeight = 0;
                    // Warnings exist only when DrawDisasterWarningLevel returned a non-empty list.
                    // In that case disasterFrame and warningLevelFrame hold one entry per bitmap,
                    // which the indexing below relies on.
                    if (disasterWarningLevelBitmaps != null && disasterWarningLevelBitmaps.Count > 0)
                    {
                        // 第二页展示至少一种生活指数
                        if (cityProperty.Enabled
                            || meteorologyProperty.Enabled
                            || temperatureProperty.Enabled
                            || airQualityProperty.Enabled
                            || windDirectionForceProperty.Enabled
                            || sendibleTemperatureIndexProperty.Enabled
                            || coldIndexProperty.Enabled
                            || pollutionIndexProperty.Enabled
                            || carwashIndexProperty.Enabled
                            || airConditioningIndexProperty.Enabled
                            || dressingIndexProperty.Enabled
                            || ultravioletRayIndexProperty.Enabled
                            || exerciseIndexProperty.Enabled)
                        {
                            // A second page is reported only when at least one of the thirteen
                            // listed items is enabled; the two-day item and the separator are not
                            // in the list. Warnings alone keep pageCount at 1.
                            pageCount = 2;
                        }

                        // The first pass lays the warnings side by side. Each pair's frames move
                        // right by the total width of the earlier combined bitmaps, and the page
                        // height becomes the tallest bitmap. With widths 60 and 40, the second
                        // pair moves right by 60 and pageTwoWidth ends at 100.
                        for (Int32 i = 0; i < disasterWarningLevelBitmaps.Count; i++)
                        {
                            // 天气预警
                            //
                            // 显示预警类型、预警级别
                            if (i > 0)
                            {
                                // Entry 0 is skipped only because pageTwoWidth is still 0 at that
                                // point, so shifting it would change nothing.
                                disasterFrame[i].X += pageTwoWidth;
                                warningLevelFrame[i].X += pageTwoWidth;
                            }
                            // 更新坐标
                            pageTwoWidth += disasterWarningLevelBitmaps[i].Width;
                            // 更新最大高度
                            if (disasterWarningLevelBitmaps[i].Height > pageTwoHeight)
                            {
                                pageTwoHeight = disasterWarningLevelBitmaps[i].Height;
                            }
                        }

                        // The second pass centres the whole row. With Width 128 and pageTwoWidth
                        // 100 the offset is (128 − 100) / 2 = 14, so the first disaster frame
                        // lands at X 14 and the second at 74. Y is offset the same way from Height
                        // and the tallest bitmap. A row wider than Width gives a negative offset.
                        pageOneWidth = (Width - pageTwoWidth) / 2;
                        pageOneHeight = (Height - pageTwoHeight) / 2;
                        for (Int32 i = 0; i < disasterWarningLevelBitmaps.Count; i++)
                        {
                            // Both X and Y are added to here, because the warning frames carry
                            // inner offsets from the first pass and from DrawDisasterWarningLevel.
                            // The level frame of each pair therefore stays just right of its
                            // disaster text.
                            disasterFrame[i].Location = new Point(disasterFrame[i].X + pageOneWidth, disasterFrame[i].Y + pageOneHeight);
                            warningLevelFrame[i].Location = new Point(warningLevelFrame[i].X + pageOneWidth, warningLevelFrame[i].Y + pageOneHeight);
                        }
                    }

                    // The width reported to the caller is the wider of the item row and the
                    // warning row.
                    if (pageTwoWidth > width)
                    {
                        width = pageTwoWidth;
                    }

                    // 绘制分割符
                    //
                    // 调整高度
                    if (separatorBitmap != null)
                    {
                        // The separator is not placed horizontally in this mode; only its Y is
                        // centred on the full Height. For example, a 12-pixel separator in Height
                        // 32 gets (32 − 12) / 2 = 10.
                        separatorFrame.Y = (Height - separatorFrame.Height) / 2;
                    }
                }
                else if (lineStyle == LedWeatherLineStyle.Multiline)
                {
                    // 生活指数词项个数
                    Int32 itemCount = 0;
                    // Multi-line: every enabled item gets its own row, top to bottom, in the same
                    // order as single-line mode. itemCount counts the items with nonzero width,
                    // which are the enabled ones, and is used to share out the spare height.
                    if (citySize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (meteorologySize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (temperatureSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (airQualitySize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (windDirectionForceSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (sendibleTemperatureIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (coldIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (pollutionIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (carwashIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (airConditioningIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (dressingIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (ultravioletRayIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (exerciseIndexSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (tomorrowSize.Width > 0)
                    {
                        itemCount++;
                    }
                    if (dayAfterTomorrowSize.Width > 0)
                    {
                        itemCount++;
                    }

                    // 计算总宽度
                    width = citySize.Width;
                    // Content width in this mode is the widest single row, not a sum: rows 40, 90
                    // and 60 wide give 90. When nothing is enabled it stays at citySize.Width,
                    // which is 0.
                    if (meteorologySize.Width > width)
                    {
                        width = meteorologySize.Width;
                    }
                    if (temperatureSize.Width > width)
                    {
                        width = temperatureSize.Width;
                    }
                    if (airQualitySize.Width > width)
                    {
                        width = airQualitySize.Width;
                    }
                    if (windDirectionForceSize.Width > width)
                    {
                        width = windDirectionForceSize.Width;
                    }
                    if (sendibleTemperatureIndexSize.Width > width)
                    {
                        width = sendibleTemperatureIndexSize.Width;
                    }
                    if (coldIndexSize.Width > width)
                    {
                        width = coldIndexSize.Width;
                    }
                    if (pollutionIndexSize.Width > width)
                    {
                        width = pollutionIndexSize.Width;
                    }
                    if (carwashIndexSize.Width > width)
                    {
                        width = carwashIndexSize.Width;
                    }
                    if (airConditioningIndexSize.Width > width)
                    {
                        width = airConditioningIndexSize.Width;
                    }
                    if (dressingIndexSize.Width > width)
                    {
                        width = dressingIndexSize.Width;
                    }
                    if (ultravioletRayIndexSize.Width > width)
                    {
                        width = ultravioletRayIndexSize.Width;
                    }
                    if (exerciseIndexSize.Width > width)
                    {
                        width = exerciseIndexSize.Width;
                    }
                    if (tomorrowSize.Width > width)
                    {
                        width = tomorrowSize.Width;
                    }
                    if (dayAfterTomorrowSize.Width > width)
                    {
                        width = dayAfterTomorrowSize.Width;
                    }
                    // yGap is the leftover height divided evenly per row. With Height 64 and three
                    // 16-pixel rows it is (64 − 48) / 3 = 5. Dividing by itemCount rather than
                    // itemCount − 1 also leaves one yGap below the last row. The divisor falls
                    // back to 1 when nothing is enabled, and yGap goes negative when the rows are
                    // taller than Height, pulling them together.
                    Int32 yGap = (Height - citySize.Height - meteorologySize.Height - temperatureSize.Height - airQualitySize.Height - windDirectionForceSize.Height - sendibleTemperatureIndexSize.Height - coldIndexSize.Height - pollutionIndexSize.Height - carwashIndexSize.Height - airConditioningIndexSize.Height - dressingIndexSize.Height - ultravioletRayIndexSize.Height - exerciseIndexSize.Height - tomorrowSize.Height - dayAfterTomorrowSize.Height) / (itemCount == 0 ? 1 : itemCount);

                    // 生活指数项
                    //
                    // 显示城市名称
                    if (cityBitmap != null)
                    {
                        // In this mode pageOneWidth is the running top of the next row and
                        // pageOneHeight the top of the current row. The city row always starts at
                        // 0. Without it, pageOneWidth keeps its initial 0 and the next enabled row
                        // starts at the top instead.
                        pageOneHeight = 0;
                        // The next row's top is this row's height plus yGap. With the numbers
                        // above, rows start at 0, 21 and 42.
                        pageOneWidth = citySize.Height + yGap;
                        // X keeps the inner offset of 0, so all single-text rows sit at the
                        // panel's left edge.
                        cityFrame.Location = new Point(cityFrame.X, pageOneHeight);
                    }
                    // 显示天气情况
                    if (meteorologyBitmap != null)
                    {
                        // Each later row first takes the running top, then advances it by its own
                        // height plus yGap. The same two steps repeat for every row below.
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (meteorologySize.Height + yGap);
                        meteorologyFrame.Location = new Point(meteorologyFrame.X, pageOneHeight);
                    }
                    // 显示温度情况
                    if (temperatureBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (temperatureSize.Height + yGap);
                        // Both temperature frames share the row top; the unit frame keeps its
                        // inner X after the min/max text.
                        temperatureFrame.Location = new Point(temperatureFrame.X, pageOneHeight);
                        temperatureUnitFrame.Location = new Point(temperatureUnitFrame.X, pageOneHeight);
                    }
                    // 显示空气质量情况
                    if (airQualityBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (airQualitySize.Height + yGap);
                        // The air-quality parts stay on one row at their inner X offsets,
                        // separated by Gap as composed.
                        airQualityFrame.Location = new Point(airQualityFrame.X, pageOneHeight);
                        aqiFrame.Location = new Point(aqiFrame.X, pageOneHeight);
                        pm25Frame.Location = new Point(pm25Frame.X, pageOneHeight);
                    }
                    // 显示风向、风力情况
                    if (windDirectionForceBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (windDirectionForceSize.Height + yGap);
                        // The wind parts share one row, like the air-quality parts, with
                        // windForceFrame still sized to a single '0' glyph.
                        windDirectionFrame.Location = new Point(windDirectionFrame.X, pageOneHeight);
                        windForceFrame.Location = new Point(windForceFrame.X, pageOneHeight);
                        windForceUnitFrame.Location = new Point(windForceUnitFrame.X, pageOneHeight);
                    }
                    // 显示当体感温度情况
                    if (sendibleTemperatureIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (sendibleTemperatureIndexSize.Height + yGap);
                        sendibleTemperatureIndexFrame.Location = new Point(sendibleTemperatureIndexFrame.X, pageOneHeight);
                    }
                    // 显示当感冒指数情况
                    if (coldIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (coldIndexSize.Height + yGap);
                        coldIndexFrame.Location = new Point(coldIndexFrame.X, pageOneHeight);
                    }
                    // 显示当污染指数情况
                    if (pollutionIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (pollutionIndexSize.Height + yGap);
                        pollutionIndexFrame.Location = new Point(pollutionIndexFrame.X, pageOneHeight);
                    }
                    // 显示当洗车指数情况
                    if (carwashIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (carwashIndexSize.Height + yGap);
                        carwashIndexFrame.Location = new Point(carwashIndexFrame.X, pageOneHeight);
                    }
                    // 显示当空调开启指数情况
                    if (airConditioningIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (airConditioningIndexSize.Height + yGap);
                        airConditioningIndexFrame.Location = new Point(airConditioningIndexFrame.X, pageOneHeight);
                    }
                    // 显示当穿衣指数情况
                    if (dressingIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (dressingIndexSize.Height + yGap);
                        dressingIndexFrame.Location = new Point(dressingIndexFrame.X, pageOneHeight);
                    }
                    // 显示当紫外线指数情况
                    if (ultravioletRayIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (ultravioletRayIndexSize.Height + yGap);
                        ultravioletRayIndexFrame.Location = new Point(ultravioletRayIndexFrame.X, pageOneHeight);
                    }
                    // 显示当运动指数情况
                    if (exerciseIndexBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (exerciseIndexSize.Height + yGap);
                        exerciseIndexFrame.Location = new Point(exerciseIndexFrame.X, pageOneHeight);
                    }
                    // 显示明天情况
                    if (tomorrowBitmap != null)
                    {
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (tomorrowSize.Height + yGap);
                        // tomorrow's row also becomes the top-left corner of twoDaysFrame.
                        tomorrowFrame.Location = new Point(tomorrowFrame.X, pageOneHeight);
                        twoDaysFrame.Location = tomorrowFrame.Location;
                    }
                    // 显示后天情况
                    if (dayAfterTomorrowBitmap != null)
                    {
                        // The day-after row follows tomorrow's row directly, with one yGap between
                        // them, so twoDaysFrame can cover both.
                        pageOneHeight = pageOneWidth;
                        pageOneWidth += (dayAfterTomorrowSize.Height + yGap);
                        // twoDaysFrame is then set to span two stacked rows: the wider of the two
                        // widths, and both heights plus the yGap between them. With the numbers
                        // above that is 16 + 5 + 16 = 37 high.
                        dayAfterTomorrowFrame.Location = new Point(dayAfterTomorrowFrame.X, pageOneHeight);
                        // 获取明天后天情况总大小
                        twoDaysFrame.Size = new Size(tomorrowFrame.Width > dayAfterTomorrowFrame.Width ? tomorrowFrame.Width : dayAfterTomorrowFrame.Width, tomorrowFrame.Height + dayAfterTomorrowFrame.Height + yGap);
                    }

                    // 天气预警项
                    //
                    pageOneWidth = 0;
                    // The counters are reset for the warning page as in single-line mode, but here
                    // the warnings are stacked vertically instead of placed in a row.
                    pageOneHeight = 0;
                    pageTwoWidth = 0;
                    pageTwoHeight = 0;
                    if (disasterWarningLevelBitmaps != null && disasterWarningLevelBitmaps.Count > 0)
                    {
                        // 第二页展示至少一种生活指数
                        if (cityProperty.Enabled
                            || meteorologyProperty.Enabled
                            || temperatureProperty.Enabled
                            || airQualityProperty.Enabled
                            || windDirectionForceProperty.Enabled
                            || sendibleTemperatureIndexProperty.Enabled
                            || coldIndexProperty.Enabled
                            || pollutionIndexProperty.Enabled
                            || carwashIndexProperty.Enabled
                            || airConditioningIndexProperty.Enabled
                            || dressingIndexProperty.Enabled
                            || ultravioletRayIndexProperty.Enabled
                            || exerciseIndexProperty.Enabled)
                        {
                            // Same rule as in single-line mode: warnings make a second page only
                            // when a first-page item other than the two-day item or separator is
                            // enabled.
                            pageCount = 2;
                        }

                        // Warnings are stacked here. Each pair moves down by the summed heights of
                        // the earlier combined bitmaps, and the page width is the widest bitmap.
                        // With heights 14 and 16, the second pair moves down 14 and pageTwoHeight
                        // ends at 30.
                        for (Int32 i = 0; i < disasterWarningLevelBitmaps.Count; i++)
                        {
                            // 天气预警
                            //
                            // 显示预警类型、预警级别
                            if (i > 0)
                            {
                                // Only Y is shifted, so within each pair the level frame still
                                // sits to the right of its disaster text.
                                disasterFrame[i].Y += pageTwoHeight;
                                warningLevelFrame[i].Y += pageTwoHeight;
                            }
                            // 更新坐标
                            pageTwoHeight += disasterWarningLevelBitmaps[i].Height;
                            // 更新最大宽度
                            if (disasterWarningLevelBitmaps[i].Width > pageTwoWidth)
                            {
                                pageTwoWidth = disasterWarningLevelBitmaps[i].Width;
                            }
                        }

                        // The column is centred the same way as the single-line row: with Height
                        // 64 and pageTwoHeight 30 the top offset is (64 − 30) / 2 = 17. A column
                        // wider than Width or taller than Height gets a negative offset.
                        pageOneWidth = (Width - pageTwoWidth) / 2;
                        pageOneHeight = (Height - pageTwoHeight) / 2;
                        for (Int32 i = 0; i < disasterWarningLevelBitmaps.Count; i++)
                        {
                            disasterFrame[i].Location = new Point(disasterFrame[i].X + pageOneWidth, disasterFrame[i].Y + pageOneHeight);
                            warningLevelFrame[i].Location = new Point(warningLevelFrame[i].X + pageOneWidth, warningLevelFrame[i].Y + pageOneHeight);
                        }
                    }

                    // The reported width is the wider of the widest item row and the widest
                    // warning.
                    if (pageTwoWidth > width)
                    {
                        width = pageTwoWidth;
                    }

                    // 绘制分割符
                    //
                    // 调整高度
                    if (separatorBitmap != null)
                    {
                        // The separator is centred within one row's share of the height, Height /
                        // itemCount. With Height 64, four rows and a 12-pixel separator that is
                        // (16 − 12) / 2 = 2. With no items the share is the full Height.
                        separatorFrame.Y = (Height / (itemCount == 0 ? 1 : itemCount) - separatorFrame.Height) / 2;
                    }
                }

                // 各元素位图只用于测量大小
                foreach (Bitmap measured in new Bitmap[] { cityBitmap, meteorologyBitmap, temperatureBitmap, airQualityBitmap, windDirectionForceBitmap, sendibleTemperatureIndexBitmap, coldIndexBitmap, pollutionIndexBitmap, carwashIndexBitmap, airConditioningIndexBitmap, dressingIndexBitmap, ultravioletRayIndexBitmap, exerciseIndexBitmap, tomorrowBitmap, dayAfterTomorrowBitmap, separatorBitmap })
                {
                    // Null entries come from disabled items and are skipped. The sizes and frames
                    // needed afterwards were copied out before this point.
                    if (measured != null)
                        measured.Dispose();
                }
                // When the warning list exists, each entry is a bitmap created by
                // DrawDisasterWarningLevel, so no per-item null check is made.
                if (disasterWarningLevelBitmaps != null)
                {
                    foreach (Bitmap measured in disasterWarningLevelBitmaps)
                        measured.Dispose();
                }
            }

            // 将天气预警背景区域添加到预设区域中
            //
            elementsFrame.Add(new Rectangle[] { cityFrame });
            // The list always gets 22 entries in this order: city, the combined two-day frame,
            // separator, meteorology, temperature, its unit, air quality, pm25, aqi, wind
            // direction, force and unit, the two warning arrays, then the eight index items.
            // Single items are one-element arrays. Position, not content, identifies each entry,
            // so reordering these calls changes what each index means to whoever reads the list.
            elementsFrame.Add(new Rectangle[] { twoDaysFrame });
            elementsFrame.Add(new Rectangle[] { separatorFrame });
            elementsFrame.Add(new Rectangle[] { meteorologyFrame });
            elementsFrame.Add(new Rectangle[] { temperatureFrame });
            elementsFrame.Add(new Rectangle[] { temperatureUnitFrame });
            elementsFrame.Add(new Rectangle[] { airQualityFrame });
            elementsFrame.Add(new Rectangle[] { pm25Frame });
            elementsFrame.Add(new Rectangle[] { aqiFrame });
            elementsFrame.Add(new Rectangle[] { windDirectionFrame });
            elementsFrame.Add(new Rectangle[] { windForceFrame });
            elementsFrame.Add(new Rectangle[] { windForceUnitFrame });
            // disasterFrame is null unless warnings were drawn. warningLevelFrame can hold a
            // single placeholder frame even without warnings, because DrawDisasterWarningLevel
            // creates one whenever its item is enabled.
            elementsFrame.Add(disasterFrame);
            elementsFrame.Add(warningLevelFrame);
            elementsFrame.Add(new Rectangle[] { sendibleTemperatureIndexFrame });
            elementsFrame.Add(new Rectangle[] { coldIndexFrame });
            elementsFrame.Add(new Rectangle[] { pollutionIndexFrame });
            elementsFrame.Add(new Rectangle[] { carwashIndexFrame });
            elementsFrame.Add(new Rectangle[] { airConditioningIndexFrame });
            elementsFrame.Add(new Rectangle[] { dressingIndexFrame });
            elementsFrame.Add(new Rectangle[] { ultravioletRayIndexFrame });
            elementsFrame.Add(new Rectangle[] { exerciseIndexFrame });

            // Only the background fill is returned here; the placed content is described by the
            // frames in elementsFrame.
            return bitmap;
        }

        /// <summary>
        /// Returns the city text rendered in the property's ForeColor, or null when disabled. The
        /// name comes from today's info first, then the cityName argument, then a '-' placeholder.
        /// The frame sits at (0,0) and is sized to the bitmap, so its size is the item's measured
        /// size.
        /// </summary>
        private Bitmap DrawCity(Font font, String cityName, LedWeatherElementProperty cityProperty, WeatherInfo weatherInfo, ref Rectangle cityFrame)
        {
            Bitmap cityBitmap = null;
            if (cityProperty.Enabled)
            {
                cityFrame.Location = new Point(0, 0);
                String city = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.CityName))
                {
                    city = weatherInfo.CityName;
                }
                if (String.IsNullOrEmpty(city))
                {
                    if (!String.IsNullOrEmpty(cityName))
                    {
                        city = cityName;
                    }
                    else
                    {
                        city = "-";
                    }
                }
                // The bitmap is returned to Draw, which uses it only to read its size and then
                // disposes it.
                cityBitmap = LedGraphics.GetStringToBitmap(city, font, cityProperty.ForeColor);
                cityFrame.Size = new Size(cityBitmap.Width, cityBitmap.Height);
            }
            return cityBitmap;
        }

        /// <summary>
        /// Renders today's conditions text, or '-' when the info is null or its Meteorology is
        /// empty. The frame is at (0,0) and sized to the bitmap; the method returns null when
        /// disabled.
        /// </summary>
        private Bitmap DrawMeteorology(Font font, LedWeatherElementProperty meteorologyProperty, WeatherInfo weatherInfo, ref Rectangle meteorologyFrame)
        {
            Bitmap meteorologyBitmap = null;
            if (meteorologyProperty.Enabled)
            {
                meteorologyFrame.Location = new Point(0, 0);
                String meteorology = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.Meteorology))
                {
                    meteorology = weatherInfo.Meteorology;
                }
                else
                {
                    meteorology = "-";
                }
                meteorologyBitmap = LedGraphics.GetStringToBitmap(meteorology, font, meteorologyProperty.ForeColor);
                meteorologyFrame.Size = new Size(meteorologyBitmap.Width, meteorologyBitmap.Height);
            }
            return meteorologyBitmap;
        }

        /// <summary>
        /// Builds one bitmap of the min/max text followed by the unit text. Missing min or max each
        /// become '-' on their own, so a partial reading still shows the value it has. The text is
        /// min, WeatherTemperatureUnits[0], max, and the unit is the last entry of that same array.
        /// Returns null when disabled, because x and height then stay 0.
        /// </summary>
        private Bitmap DrawTemperature(Font font, LedWeatherElementProperty temperatureProperty, WeatherInfo weatherInfo, ref Rectangle temperatureFrame, ref Rectangle temperatureUnitFrame)
        {
            Bitmap temperatureBitmap = null;
            Bitmap maxMinTemperatureBitmap = null;
            Bitmap temperatureUnitBitmap = null;
            Int32 x = 0;
            Int32 height = 0;
            if (temperatureProperty.Enabled)
            {
                temperatureFrame.Location = new Point(x, 0);
                String minTemperature = String.Empty;
                String maxTemperature = String.Empty;
                if (weatherInfo != null)
                {
                    if (!String.IsNullOrEmpty(weatherInfo.MinTemperature))
                    {
                        minTemperature = weatherInfo.MinTemperature;
                    }
                    if (!String.IsNullOrEmpty(weatherInfo.MaxTemperature))
                    {
                        maxTemperature = weatherInfo.MaxTemperature;
                    }
                }
                if (String.IsNullOrEmpty(minTemperature))
                {
                    minTemperature = "-";
                }
                if (String.IsNullOrEmpty(maxTemperature))
                {
                    maxTemperature = "-";
                }
                String temperature = String.Format("{0}{1}{2}", minTemperature, LedCommonConst.WeatherTemperatureUnits[0], maxTemperature);
                maxMinTemperatureBitmap = LedGraphics.GetStringToBitmap(temperature, font, temperatureProperty.ForeColor);
                // temperatureFrame gets the size of a single '0' glyph at the item's origin, not
                // the size of the min/max text. x still advances by the full text width, so the
                // unit lands after it: text 60 wide and a unit 12 wide give a 72-wide bitmap with
                // the unit frame at X 60.
                Bitmap bitmap = LedGraphics.GetStringToBitmap("0", font, temperatureProperty.ForeColor);
                x += maxMinTemperatureBitmap.Width;
                height = maxMinTemperatureBitmap.Height;
                // The '0' bitmap serves only as a measurement and is disposed right after its size
                // is read.
                temperatureFrame.Size = new Size(bitmap.Width, bitmap.Height);
                bitmap.Dispose();
                bitmap = null;

                temperatureUnitFrame.Location = new Point(x, 0);
                // The unit uses the last array entry, so it follows the array length rather than a
                // fixed index.
                String temperatureUnit = LedCommonConst.WeatherTemperatureUnits[LedCommonConst.WeatherTemperatureUnits.Length - 1];
                temperatureUnitBitmap = LedGraphics.GetStringToBitmap(temperatureUnit, font, temperatureProperty.ForeColor);
                x += temperatureUnitBitmap.Width;
                temperatureUnitFrame.Size = new Size(temperatureUnitBitmap.Width, temperatureUnitBitmap.Height);
            }
            // x is the total width and height is the min/max text height. Both are 0 when
            // disabled, so nothing is composed and null is returned. The unit is drawn at its
            // frame location onto a canvas only as tall as the min/max text, so any extra height
            // of the unit is cut off.
            if (x > 0 && height > 0)
            {
                temperatureBitmap = new Bitmap(x, height);
                Graphics g = Graphics.FromImage(temperatureBitmap);
                if (maxMinTemperatureBitmap != null)
                {
                    // temperatureFrame.Location is (0,0) here, so the min/max text starts at the
                    // canvas's left edge.
                    g.DrawImage(maxMinTemperatureBitmap, temperatureFrame.Location);
                }
                if (temperatureUnitBitmap != null)
                {
                    g.DrawImage(temperatureUnitBitmap, temperatureUnitFrame.Location);
                }
                g.Dispose();
                g = null;
            }
            // The intermediate bitmaps are released whether or not composition happened; only the
            // composite leaves the method.
            if (maxMinTemperatureBitmap != null)
            {
                maxMinTemperatureBitmap.Dispose();
                maxMinTemperatureBitmap = null;
            }
            if (temperatureUnitBitmap != null)
            {
                temperatureUnitBitmap.Dispose();
                temperatureUnitBitmap = null;
            }
            return temperatureBitmap;
        }

        /// <summary>
        /// Composes three texts on one row: the label WeatherAirQualitys[0] joined directly to the
        /// quality value, then the pm25 and aqi labels, each joined to its value by
        /// WeatherSeparators[0], with Gap between parts. Each missing value becomes '-' on its own.
        /// Width is the three widths plus 2 × Gap, so 40, 30 and 30 with Gap 5 give 110. Height is
        /// the first part's height; returns null when disabled.
        /// </summary>
        private Bitmap DrawAirQuality(Font font, LedWeatherElementProperty airQualityProperty, WeatherInfo weatherInfo, ref Rectangle airQualityFrame, ref Rectangle pm25Frame, ref Rectangle aqiFrame)
        {
            Bitmap airQualityBitmap = null;
            Bitmap airQualityStringBitmap = null;
            Bitmap pm25Bitmap = null;
            Bitmap aqiBitmap = null;
            Int32 x = 0;
            Int32 height = 0;
            if (airQualityProperty.Enabled)
            {
                String airQuality = String.Empty;
                String pm25 = String.Empty;
                String aqi = String.Empty;
                if (weatherInfo != null)
                {
                    if (!String.IsNullOrEmpty(weatherInfo.AirQuality))
                    {
                        airQuality = weatherInfo.AirQuality;
                    }
                    if (!String.IsNullOrEmpty(weatherInfo.PM25))
                    {
                        pm25 = weatherInfo.PM25;
                    }
                    if (!String.IsNullOrEmpty(weatherInfo.AQI))
                    {
                        aqi = weatherInfo.AQI;
                    }
                }
                if (String.IsNullOrEmpty(airQuality))
                {
                    airQuality = "-";
                }
                if (String.IsNullOrEmpty(pm25))
                {
                    pm25 = "-";
                }
                if (String.IsNullOrEmpty(aqi))
                {
                    aqi = "-";
                }

                airQualityFrame.Location = new Point(x, 0);
                String airQualityString = String.Format("{0}{1}", LedCommonConst.WeatherAirQualitys[0], airQuality);
                airQualityStringBitmap = LedGraphics.GetStringToBitmap(airQualityString, font, airQualityProperty.ForeColor);
                x += airQualityStringBitmap.Width;
                height = airQualityStringBitmap.Height;
                airQualityFrame.Size = new Size(airQualityStringBitmap.Width, airQualityStringBitmap.Height);
                // Gap is added after the first and second parts only, never after the last, so the
                // composite has no trailing space.
                x += Gap;

                // The pm25 frame starts at the first part's width plus Gap and is sized to its own
                // text.
                pm25Frame.Location = new Point(x, 0);
                String pm25String = String.Format("{0}{1}{2}", LedCommonConst.WeatherPM25s[0], LedCommonConst.WeatherSeparators[0], pm25);
                pm25Bitmap = LedGraphics.GetStringToBitmap(pm25String, font, airQualityProperty.ForeColor);
                x += pm25Bitmap.Width;
                pm25Frame.Size = new Size(pm25Bitmap.Width, pm25Bitmap.Height);
                x += Gap;

                // The aqi frame starts after the pm25 part and its Gap, at 40 + 5 + 30 + 5 = 80
                // with the widths above.
                aqiFrame.Location = new Point(x, 0);
                String aqiString = String.Format("{0}{1}{2}", LedCommonConst.WeatherAQIs[0], LedCommonConst.WeatherSeparators[0], aqi);
                aqiBitmap = LedGraphics.GetStringToBitmap(aqiString, font, airQualityProperty.ForeColor);
                x += aqiBitmap.Width;
                aqiFrame.Size = new Size(aqiBitmap.Width, aqiBitmap.Height);
            }
            // The canvas is as tall as the first part only, so a taller pm25 or aqi text is cut
            // off at the bottom.
            if (x > 0 && height > 0)
            {
                airQualityBitmap = new Bitmap(x, height);
                Graphics g = Graphics.FromImage(airQualityBitmap);
                if (airQualityStringBitmap != null)
                {
                    g.DrawImage(airQualityStringBitmap, airQualityFrame.Location);
                }
                if (pm25Bitmap != null)
                {
                    g.DrawImage(pm25Bitmap, pm25Frame.Location);
                }
                if (aqiBitmap != null)
                {
                    g.DrawImage(aqiBitmap, aqiFrame.Location);
                }
                g.Dispose();
                g = null;
            }
            if (airQualityStringBitmap != null)
            {
                airQualityStringBitmap.Dispose();
                airQualityStringBitmap = null;
            }
            if (pm25Bitmap != null)
            {
                pm25Bitmap.Dispose();
                pm25Bitmap = null;
            }
            if (aqiBitmap != null)
            {
                aqiBitmap.Dispose();
                aqiBitmap = null;
            }
            return airQualityBitmap;
        }

        /// <summary>
        /// Composes the direction text, Gap, the force text, then the last WeatherWindForceUnits
        /// entry as the unit. Direction and force fall back to '-' separately. Width is direction +
        /// Gap + force + unit, and height is the direction text's height. Returns null when
        /// disabled.
        /// </summary>
        private Bitmap DrawWindDirectionForce(Font font, LedWeatherElementProperty windDirectionForceProperty, WeatherInfo weatherInfo, ref Rectangle windDirectionFrame, ref Rectangle windForceFrame, ref Rectangle windForceUnitFrame)
        {
            Bitmap windDirectionForceBitmap = null;
            Bitmap windDirectionBitmap = null;
            Bitmap windForceBitmap = null;
            Bitmap windForceUnitBitmap = null;
            Int32 x = 0;
            Int32 height = 0;
            if (windDirectionForceProperty.Enabled)
            {
                String windDirection = String.Empty;
                String windForce = String.Empty;
                if (weatherInfo != null)
                {
                    if (!String.IsNullOrEmpty(weatherInfo.WindDirection))
                    {
                        windDirection = weatherInfo.WindDirection;
                    }
                    if (!String.IsNullOrEmpty(weatherInfo.WindForce))
                    {
                        windForce = weatherInfo.WindForce;
                    }
                }
                if (String.IsNullOrEmpty(windDirection))
                {
                    windDirection = "-";
                }
                if (String.IsNullOrEmpty(windForce))
                {
                    windForce = "-";
                }

                windDirectionFrame.Location = new Point(x, 0);
                String windDirectionString = windDirection;
                windDirectionBitmap = LedGraphics.GetStringToBitmap(windDirectionString, font, windDirectionForceProperty.ForeColor);
                x += windDirectionBitmap.Width;
                height = windDirectionBitmap.Height;
                windDirectionFrame.Size = new Size(windDirectionBitmap.Width, windDirectionBitmap.Height);
                x += Gap;

                windForceFrame.Location = new Point(x, 0);
                String windForceString = windForce;
                windForceBitmap = LedGraphics.GetStringToBitmap(windForceString, font, windDirectionForceProperty.ForeColor);
                // windForceFrame gets the size of a '0' glyph, like temperatureFrame, while x
                // advances by the real force text width, so the unit frame always starts right
                // after the full force text.
                Bitmap bitmap = LedGraphics.GetStringToBitmap("0", font, windDirectionForceProperty.ForeColor);
                x += windForceBitmap.Width;
                windForceFrame.Size = new Size(bitmap.Width, bitmap.Height);
                bitmap.Dispose();
                bitmap = null;

                windForceUnitFrame.Location = new Point(x, 0);
                String windForceUnitString = LedCommonConst.WeatherWindForceUnits[LedCommonConst.WeatherWindForceUnits.Length - 1];
                windForceUnitBitmap = LedGraphics.GetStringToBitmap(windForceUnitString, font, windDirectionForceProperty.ForeColor);
                x += windForceUnitBitmap.Width;
                windForceUnitFrame.Size = new Size(windForceUnitBitmap.Width, windForceUnitBitmap.Height);
            }
            // Both values are 0 when the item is disabled, so no canvas is made and null is
            // returned. Parts taller than the direction text are clipped.
            if (x > 0 && height > 0)
            {
                windDirectionForceBitmap = new Bitmap(x, height);
                Graphics g = Graphics.FromImage(windDirectionForceBitmap);
                if (windDirectionBitmap != null)
                {
                    g.DrawImage(windDirectionBitmap, windDirectionFrame.Location);
                }
                if (windForceBitmap != null)
                {
                    g.DrawImage(windForceBitmap, windForceFrame.Location);
                }
                if (windForceUnitBitmap != null)
                {
                    g.DrawImage(windForceUnitBitmap, windForceUnitFrame.Location);
                }
                g.Dispose();
                g = null;
            }
            // The three part bitmaps are disposed in every case; only the composite is handed
            // back.
            if (windDirectionBitmap != null)
            {
                windDirectionBitmap.Dispose();
                windDirectionBitmap = null;
            }
            if (windForceBitmap != null)
            {
                windForceBitmap.Dispose();
                windForceBitmap = null;
            }
            if (windForceUnitBitmap != null)
            {
                windForceUnitBitmap.Dispose();
                windForceUnitBitmap = null;
            }
            return windDirectionForceBitmap;
        }

        /// <summary>
        /// Renders a label (entry 0 of WeatherSendibleTemperatureIndexes), the separator and a
        /// value. The value comes from parsing the info string as an integer code: codes 1 to
        /// Length − 1 pick that table entry, so with a six-entry table "3" shows entry 3. A null
        /// info or an empty string gives '-'. A code that does not parse or is out of range (0,
        /// negative or too large) leaves the value empty, so only label and separator appear.
        /// Returns null when disabled.
        /// </summary>
        private Bitmap DrawSendibleTemperatureIndex(Font font, LedWeatherElementProperty sendibleTemperatureIndexProperty, WeatherInfo weatherInfo, ref Rectangle sendibleTemperatureIndexFrame)
        {
            Bitmap sendibleTemperatureIndexBitmap = null;
            if (sendibleTemperatureIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.SendibleTemperatureIndex))
                {
                    Int32 indexIndex = -1;
                    // indexIndex > 0 skips entry 0 because that entry is the label, and the upper
                    // bound keeps the lookup inside the array.
                    if (Int32.TryParse(weatherInfo.SendibleTemperatureIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherSendibleTemperatureIndexes.Length)
                    {
                        index = LedCommonConst.WeatherSendibleTemperatureIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                // Single-text item: the frame is at (0,0) and sized to the rendered text.
                sendibleTemperatureIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherSendibleTemperatureIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                sendibleTemperatureIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, sendibleTemperatureIndexProperty.ForeColor);
                sendibleTemperatureIndexFrame.Size = new Size(sendibleTemperatureIndexBitmap.Width, sendibleTemperatureIndexBitmap.Height);
            }
            return sendibleTemperatureIndexBitmap;
        }

        /// <summary>
        /// Same code-to-text lookup as the sendible-temperature item, against WeatherColdIndexes.
        /// Entry 0 is the label, a null info or empty string shows '-', and an unparsable or
        /// out-of-range code leaves the value blank after the separator.
        /// </summary>
        private Bitmap DrawColdIndex(Font font, LedWeatherElementProperty coldIndexProperty, WeatherInfo weatherInfo, ref Rectangle coldIndexFrame)
        {
            Bitmap coldIndexBitmap = null;
            if (coldIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.ColdIndex))
                {
                    Int32 indexIndex = -1;
                    // With a five-entry table, codes "1" to "4" are accepted; "5" fails the upper
                    // bound and "0" fails the lower one.
                    if (Int32.TryParse(weatherInfo.ColdIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherColdIndexes.Length)
                    {
                        index = LedCommonConst.WeatherColdIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                coldIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherColdIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                coldIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, coldIndexProperty.ForeColor);
                coldIndexFrame.Size = new Size(coldIndexBitmap.Width, coldIndexBitmap.Height);
            }
            return coldIndexBitmap;
        }

        /// <summary>
        /// Pollution item using WeatherPollutionIndexes: label from entry 0, value from an integer
        /// code between 1 and Length − 1. A null info or missing string gives '-', and any other
        /// unusable code gives an empty value.
        /// </summary>
        private Bitmap DrawPollutionIndex(Font font, LedWeatherElementProperty pollutionIndexProperty, WeatherInfo weatherInfo, ref Rectangle pollutionIndexFrame)
        {
            Bitmap pollutionIndexBitmap = null;
            if (pollutionIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.PollutionIndex))
                {
                    Int32 indexIndex = -1;
                    if (Int32.TryParse(weatherInfo.PollutionIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherPollutionIndexes.Length)
                    {
                        index = LedCommonConst.WeatherPollutionIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                pollutionIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherPollutionIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                pollutionIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, pollutionIndexProperty.ForeColor);
                pollutionIndexFrame.Size = new Size(pollutionIndexBitmap.Width, pollutionIndexBitmap.Height);
            }
            return pollutionIndexBitmap;
        }

        /// <summary>
        /// Carwash item using WeatherCarwashIndexes. The rules are the same as the other index
        /// items: entry 0 is the label, codes 1 to Length − 1 select the text, and a missing string
        /// gives '-'.
        /// </summary>
        private Bitmap DrawCarwashIndex(Font font, LedWeatherElementProperty carwashIndexProperty, WeatherInfo weatherInfo, ref Rectangle carwashIndexFrame)
        {
            Bitmap carwashIndexBitmap = null;
            if (carwashIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.CarwashIndex))
                {
                    Int32 indexIndex = -1;
                    // Int32.TryParse rejects text such as "2a" or " ", so those codes leave the
                    // value empty rather than falling back to '-'.
                    if (Int32.TryParse(weatherInfo.CarwashIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherCarwashIndexes.Length)
                    {
                        index = LedCommonConst.WeatherCarwashIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                carwashIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherCarwashIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                carwashIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, carwashIndexProperty.ForeColor);
                carwashIndexFrame.Size = new Size(carwashIndexBitmap.Width, carwashIndexBitmap.Height);
            }
            return carwashIndexBitmap;
        }

        /// <summary>
        /// Air-conditioning item using WeatherAirConditioningIndexes. It uses the same label,
        /// separator and code lookup, returns null when disabled, and otherwise returns a bitmap
        /// sized into its frame at (0,0).
        /// </summary>
        private Bitmap DrawAirConditioningIndex(Font font, LedWeatherElementProperty airConditioningIndexProperty, WeatherInfo weatherInfo, ref Rectangle airConditioningIndexFrame)
        {
            Bitmap airConditioningIndexBitmap = null;
            if (airConditioningIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.AirConditioningIndex))
                {
                    Int32 indexIndex = -1;
                    if (Int32.TryParse(weatherInfo.AirConditioningIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherAirConditioningIndexes.Length)
                    {
                        index = LedCommonConst.WeatherAirConditioningIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                airConditioningIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherAirConditioningIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                airConditioningIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, airConditioningIndexProperty.ForeColor);
                airConditioningIndexFrame.Size = new Size(airConditioningIndexBitmap.Width, airConditioningIndexBitmap.Height);
            }
            return airConditioningIndexBitmap;
        }

        /// <summary>
        /// Dressing item using WeatherDressingIndexes, with the same code rules. For example, the
        /// code "2" with a table of at least three entries shows entry 2 after the label and
        /// separator.
        /// </summary>
        private Bitmap DrawDressingIndex(Font font, LedWeatherElementProperty dressingIndexProperty, WeatherInfo weatherInfo, ref Rectangle dressingIndexFrame)
        {
            Bitmap dressingIndexBitmap = null;
            if (dressingIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.DressingIndex))
                {
                    Int32 indexIndex = -1;
                    if (Int32.TryParse(weatherInfo.DressingIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherDressingIndexes.Length)
                    {
                        index = LedCommonConst.WeatherDressingIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                dressingIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherDressingIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                dressingIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, dressingIndexProperty.ForeColor);
                dressingIndexFrame.Size = new Size(dressingIndexBitmap.Width, dressingIndexBitmap.Height);
            }
            return dressingIndexBitmap;
        }

        /// <summary>
        /// Ultraviolet item using WeatherUltravioletRayIndexes, with the same code rules: only
        /// codes greater than 0 and below the table length produce text.
        /// </summary>
        private Bitmap DrawUltravioletRayIndex(Font font, LedWeatherElementProperty ultravioletRayIndexProperty, WeatherInfo weatherInfo, ref Rectangle ultravioletRayIndexFrame)
        {
            Bitmap ultravioletRayIndexBitmap = null;
            if (ultravioletRayIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.UltravioletRayIndex))
                {
                    Int32 indexIndex = -1;
                    if (Int32.TryParse(weatherInfo.UltravioletRayIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherUltravioletRayIndexes.Length)
                    {
                        index = LedCommonConst.WeatherUltravioletRayIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                ultravioletRayIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherUltravioletRayIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                ultravioletRayIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, ultravioletRayIndexProperty.ForeColor);
                ultravioletRayIndexFrame.Size = new Size(ultravioletRayIndexBitmap.Width, ultravioletRayIndexBitmap.Height);
            }
            return ultravioletRayIndexBitmap;
        }

        /// <summary>
        /// Exercise item using WeatherExerciseIndexes, the last of the eight index items. It
        /// follows the same lookup, '-' fallback and frame sizing as the others.
        /// </summary>
        private Bitmap DrawExerciseIndex(Font font, LedWeatherElementProperty exerciseIndexProperty, WeatherInfo weatherInfo, ref Rectangle exerciseIndexFrame)
        {
            Bitmap exerciseIndexBitmap = null;
            if (exerciseIndexProperty.Enabled)
            {
                String index = String.Empty;
                if (weatherInfo != null && !String.IsNullOrEmpty(weatherInfo.ExerciseIndex))
                {
                    Int32 indexIndex = -1;
                    if (Int32.TryParse(weatherInfo.ExerciseIndex, out indexIndex) && indexIndex > 0 && indexIndex < LedCommonConst.WeatherExerciseIndexes.Length)
                    {
                        index = LedCommonConst.WeatherExerciseIndexes[indexIndex];
                    }
                }
                else
                {
                    index = "-";
                }

                exerciseIndexFrame.Location = new Point(0, 0);
                String indexString = String.Format("{0}{1}{2}", LedCommonConst.WeatherExerciseIndexes[0], LedCommonConst.WeatherSeparators[0], index);
                exerciseIndexBitmap = LedGraphics.GetStringToBitmap(indexString, font, exerciseIndexProperty.ForeColor);
                exerciseIndexFrame.Size = new Size(exerciseIndexBitmap.Width, exerciseIndexBitmap.Height);
            }
            return exerciseIndexBitmap;
        }

        /// <summary>
        /// Renders WeatherTwoDays[0], the separator, then the next day's conditions, a space, low,
        /// WeatherTemperatureUnits[0], high and WeatherTemperatureUnits[2]. With no info all three
        /// fields are '-'. With an info present, an empty field stays empty, so for example a
        /// missing condition leaves the text starting with a space. Returns null when disabled.
        /// </summary>
        private Bitmap DrawTomorrow(Font font, LedWeatherElementProperty twoDaysProperty, WeatherInfo tomorrowWeatherInfo, ref Rectangle tomorrowFrame, ref Rectangle temperatureFrame)
        {
            Bitmap tomorrowBitmap = null;
            if (twoDaysProperty.Enabled)
            {
                String meteorologySX = String.Empty;
                String lowTemperature = String.Empty;
                String highTemperature = String.Empty;
                if (tomorrowWeatherInfo != null)
                {
                    if (!String.IsNullOrEmpty(tomorrowWeatherInfo.Meteorology))
                    {
                        meteorologySX = tomorrowWeatherInfo.Meteorology;
                    }
                    if (!String.IsNullOrEmpty(tomorrowWeatherInfo.MinTemperature))
                    {
                        lowTemperature = tomorrowWeatherInfo.MinTemperature;
                    }
                    if (!String.IsNullOrEmpty(tomorrowWeatherInfo.MaxTemperature))
                    {
                        highTemperature = tomorrowWeatherInfo.MaxTemperature;
                    }
                }
                else
                {
                    meteorologySX = "-";
                    lowTemperature = "-";
                    highTemperature = "-";
                }
                // The frame is at (0,0) and sized to the whole rendered line; Draw later moves it
                // and derives twoDaysFrame from it.
                tomorrowFrame.Location = new Point(0, 0);
                String tomorrowString = String.Format("{0} {1}{2}{3}{4}", meteorologySX, lowTemperature, LedCommonConst.WeatherTemperatureUnits[0], highTemperature, LedCommonConst.WeatherTemperatureUnits[2]);
                String tomorrowsString = String.Format("{0}{1}{2}", LedCommonConst.WeatherTwoDays[0], LedCommonConst.WeatherSeparators[0], tomorrowString);
                tomorrowBitmap = LedGraphics.GetStringToBitmap(tomorrowsString, font, twoDaysProperty.ForeColor);
                tomorrowFrame.Size = new Size(tomorrowBitmap.Width, tomorrowBitmap.Height);

                // 计算出合并区域时使用
                if (temperatureFrame.Size == new Size(0, 0))
                {
                    // This runs only when DrawTemperature left temperatureFrame empty, that is,
                    // when the temperature item is disabled. temperatureFrame is then sized to a
                    // '0' glyph in this font and keeps location (0,0), so it always has a size
                    // whenever the two-day item is enabled.
                    Bitmap bitmap = LedGraphics.GetStringToBitmap("0", font, twoDaysProperty.ForeColor);
                    temperatureFrame.Size = new Size(bitmap.Width, bitmap.Height);
                    bitmap.Dispose();
                    bitmap = null;
                }
            }
            return tomorrowBitmap;
        }

        /// <summary>
        /// Same as DrawTomorrow but for the day two ahead, with WeatherTwoDays[1] as the label. It
        /// does not touch temperatureFrame.
        /// </summary>
        private Bitmap DrawDayAfterTomorrow(Font font, LedWeatherElementProperty twoDaysProperty, WeatherInfo dayAfterTomorrowWeatherInfo, ref Rectangle dayAfterTomorrowFrame)
        {
            Bitmap dayAfterTomorrowBitmap = null;
            if (twoDaysProperty.Enabled)
            {
                String meteorologyAfter = String.Empty;
                String lowTemperature = String.Empty;
                String highTemperature = String.Empty;
                if (dayAfterTomorrowWeatherInfo != null)
                {
                    if (!String.IsNullOrEmpty(dayAfterTomorrowWeatherInfo.Meteorology))
                    {
                        meteorologyAfter = dayAfterTomorrowWeatherInfo.Meteorology;
                    }
                    if (!String.IsNullOrEmpty(dayAfterTomorrowWeatherInfo.MinTemperature))
                    {
                        lowTemperature = dayAfterTomorrowWeatherInfo.MinTemperature;
                    }
                    if (!String.IsNullOrEmpty(dayAfterTomorrowWeatherInfo.MaxTemperature))
                    {
                        highTemperature = dayAfterTomorrowWeatherInfo.MaxTemperature;
                    }
                }
                else
                {
                    meteorologyAfter = "-";
                    lowTemperature = "-";
                    highTemperature = "-";
                }
                dayAfterTomorrowFrame.Location = new Point(0, 0);
                String tomorrowString = String.Format("{0} {1}{2}{3}{4}", meteorologyAfter, lowTemperature, LedCommonConst.WeatherTemperatureUnits[0], highTemperature, LedCommonConst.WeatherTemperatureUnits[2]);
                String tomorrowsString = String.Format("{0}{1}{2}", LedCommonConst.WeatherTwoDays[1], LedCommonConst.WeatherSeparators[0], tomorrowString);
                dayAfterTomorrowBitmap = LedGraphics.GetStringToBitmap(tomorrowsString, font, twoDaysProperty.ForeColor);
                dayAfterTomorrowFrame.Size = new Size(dayAfterTomorrowBitmap.Width, dayAfterTomorrowBitmap.Height);
            }
            return dayAfterTomorrowBitmap;
        }

        /// <summary>
        /// Builds one bitmap per warning from today's Disaster and WarningLevel lists, which must
        /// both be non-empty and of equal length; otherwise no bitmaps are made and null is
        /// returned. Each bitmap holds the disaster text plus WeatherSeparators[0] on the left and
        /// the level text right after it. The frames are inner offsets (disaster at X 0, level at X
        /// = disaster width, both at Y 0), which Draw later shifts and centres.
        /// </summary>
        private IList<Bitmap> DrawDisasterWarningLevel(Font font, LedWeatherElementProperty disasterProperty, WeatherInfo todayWeatherInfo, ref Rectangle[] disasterFrame, ref Rectangle[] warningLevelFrame)
        {
            List<Bitmap> disasterWarningLevelBitmaps = null;
            if (disasterProperty.Enabled)
            {
                if (todayWeatherInfo != null)
                {
                    // 获取今日台风预警类型与级别
                    IList<String> disasters = todayWeatherInfo.Disaster;
                    IList<String> warningLevels = todayWeatherInfo.WarningLevel;
                    if (disasters != null && disasters.Count > 0 && warningLevels != null && warningLevels.Count > 0 && disasters.Count == warningLevels.Count)
                    {
                        // 今日台风预警类型与级别合并
                        disasterWarningLevelBitmaps = new List<Bitmap>();
                        // Equal counts make both arrays line up index by index with the bitmap
                        // list built below.
                        disasterFrame = new Rectangle[disasters.Count];
                        warningLevelFrame = new Rectangle[warningLevels.Count];
                        Bitmap disasterDescriptionBitmap = null;
                        Bitmap warningLevelBitmap = null;
                        for (Int32 i = 0; i < disasters.Count; i++)
                        {
                            String disasterString = String.Format("{0}{1}", disasters[i], LedCommonConst.WeatherSeparators[0]);
                            String warningLevelString = String.Format("{0}", warningLevels[i]);

                            disasterDescriptionBitmap = LedGraphics.GetStringToBitmap(disasterString, font, disasterProperty.ForeColor);
                            warningLevelBitmap = LedGraphics.GetStringToBitmap(warningLevelString, font, disasterProperty.ForeColor);
                            disasterFrame[i] = new Rectangle(0, 0, disasterDescriptionBitmap.Width, disasterDescriptionBitmap.Height);
                            // The level frame starts exactly where the disaster text ends, with no
                            // Gap, so each pair reads as one piece of text.
                            warningLevelFrame[i] = new Rectangle(disasterDescriptionBitmap.Width, 0, warningLevelBitmap.Width, warningLevelBitmap.Height);

                            // The combined height is the integer average of the two heights: 16
                            // and 18 give 17, so the taller text loses its bottom row. Width is
                            // the sum, so 44 + 16 gives 60.
                            Bitmap bitmap = new Bitmap(disasterDescriptionBitmap.Width + warningLevelBitmap.Width, (disasterDescriptionBitmap.Height + warningLevelBitmap.Height) / 2);
                            Graphics g = Graphics.FromImage(bitmap);
                            g.DrawImage(disasterDescriptionBitmap, disasterFrame[i].Location);
                            g.DrawImage(warningLevelBitmap, warningLevelFrame[i].Location);
                            g.Dispose();
                            g = null;
                            disasterWarningLevelBitmaps.Add(bitmap);
                        }
                    }
                }

                // 显示台风预警位置
                if (warningLevelFrame == null || warningLevelFrame.Length == 0)
                {
                    // When the item is enabled but no warnings were built, a single placeholder
                    // level frame at (0,0) is sized to the text of WeatherWarningLevels[0].
                    // disasterFrame stays as passed in (null from Draw), and the method still
                    // returns null.
                    warningLevelFrame = new Rectangle[] { new Rectangle(0, 0, 0, 0) };
                    Bitmap defaultWarningLevelBitmap = LedGraphics.GetStringToBitmap(LedCommonConst.WeatherWarningLevels[0], font, disasterProperty.ForeColor);
                    warningLevelFrame[0].Size = defaultWarningLevelBitmap.Size;
                    defaultWarningLevelBitmap.Dispose();
                    defaultWarningLevelBitmap = null;
                }
            }
            return disasterWarningLevelBitmaps;
        }

        /// <summary>
        /// Renders WeatherSeparators[0], the same separator string used inside labels, in the
        /// separator's own colour. The frame is at (0,0) and sized to the text; returns null when
        /// disabled.
        /// </summary>
        private Bitmap DrawSeparator(Font font, LedWeatherElementProperty separatorProperty, ref Rectangle separatorFrame)
        {
            Bitmap separatorBitmap = null;
            if (separatorProperty.Enabled)
            {
                separatorFrame.Location = new Point(0, 0);
                String separator = LedCommonConst.WeatherSeparators[0];
                separatorBitmap = LedGraphics.GetStringToBitmap(separator, font, separatorProperty.ForeColor);
                separatorFrame.Size = new Size(separatorBitmap.Width, separatorBitmap.Height);
            }
            return separatorBitmap;
        }
    }
}
