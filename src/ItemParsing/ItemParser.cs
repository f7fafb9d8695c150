/*
 * Splits an HTML page into one block per item between fixed markers, reads each block's recommend
 * id, and can turn its expiry text into remaining minutes. ParseRecommendations runs the loop and
 * calls ParseRemainingMinutes only when checkExpiry is true. That method first reads the text as a
 * date and counts down to seven days after it, then falls back to parsing day (天), hour (时) and
 * minute (分) counts.
 */
using System;
using System.Collections.Generic;

namespace ItemParsing
{
    public class ItemParser
    {
        public List<Recommendations.RecommendItem> ParseRecommendations(string html, bool checkExpiry)
        {
            List<Recommendations.RecommendItem> result = new List<Recommendations.RecommendItem>();

            string[] blocks = TextTools.TextExtractor.ExtractAllBetween(html, "name=\"selectedIds\"", ">编辑宝贝</a>");//读取多个商品

            for (int index = 0; index < blocks.Length; index++)
            {
                Recommendations.RecommendItem item = new Recommendations.RecommendItem();
                item.RecommendId = TextTools.TextExtractor.ExtractBetween(blocks[index], "<input type=\"hidden\" name=\"recommend:", "\"");
              
                //检查推广时间
                if (checkExpiry)
                {
                    string timeText = TextTools.TextExtractor.ExtractBetween(blocks[index], "<td width=\"10%\" align=\"right\">", "<td class=\"col-right\">");
                    timeText = TextTools.TextExtractor.ExtractBetween(timeText, "<td>", "</td>");
                    // Turns the line break into a space and appends seconds, so a date followed by
                    // hh:mm becomes a full timestamp; in the fallback path the suffix follows the
                    // minute marker and is never read.
                    timeText = timeText.Replace("<br />", " ") + ":00";//目前推广计划到期时间

                    // When checkExpiry is false this is skipped, and RemainingMinutes stays at its
                    // default of zero.
                    item.RemainingMinutes = ParseRemainingMinutes(timeText);
                }
                result.Add(item);
            }

            return result;
        }

        private int ParseRemainingMinutes(string text)
        {
            int minutes = 0;

            try
            {
                DateTime expires = Convert.ToDateTime(text);
                // The count is relative to seven days after the parsed time, so it turns negative
                // once that point has passed.
                TimeSpan remaining = expires.AddDays(7) - DateTime.Now;
                minutes = Convert.ToInt32(remaining.TotalMinutes);
                // An exact zero is treated like a parse failure and falls through to the marker
                // parse.
                if (minutes != 0)
                {
                    return minutes;
                }
            }
            catch
            {
            }

            int dayIndex = text.IndexOf("天");
            int hourIndex = text.IndexOf("时");
            int minuteIndex = text.IndexOf("分");
            int days = 0;
            int hours = 0;
            int mins = 0;

            try
            {
                // Each branch needs every smaller unit marker after it; "2天3时15分:00" gives 2*1440
                // + 3*60 + 15 = 3075.
                if (dayIndex > -1)
                {
                    if (hourIndex > -1 && minuteIndex > -1)
                    {
                        days = Convert.ToInt32(text.Substring(0, dayIndex));
                        hours = Convert.ToInt32(text.Substring(dayIndex + 1, hourIndex - dayIndex - 1));
                        mins = Convert.ToInt32(text.Substring(hourIndex + 1, minuteIndex - hourIndex - 1));
                    }
                }
                else if (hourIndex > -1)
                {
                    if (minuteIndex > -1)
                    {
                        hours = Convert.ToInt32(text.Substring(0, hourIndex));
                        mins = Convert.ToInt32(text.Substring(hourIndex + 1, minuteIndex - hourIndex - 1));
                    }
                }
                else if (minuteIndex > -1)
                {
                    mins = Convert.ToInt32(text.Substring(0, minuteIndex));
                }
            }
            catch
            {
            }

            minutes = (days * 24 * 60) + (hours * 60) + mins;
            return minutes;
        }
    }
}
