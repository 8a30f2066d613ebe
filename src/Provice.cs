/*
 * Pairs a fixed list of region names with their dialing codes, kept as two parallel arrays by
 * position, and turns them into a list of ProviceModel objects on request.
 */
using System;
using System.Collections.Generic;

namespace JalsaVel
{
    /// <summary>
    /// 省份实体
    /// </summary>
    public class Provice
    {
        /// <summary>
        /// 省份名
        /// </summary>
        string[] strProvice;

        /// <summary>
        /// 编号
        /// </summary>
        string[] strIds;

        public Provice()
        {
            // The names are matched to the codes by index, so every name needs a code at the same
            // position in the code array.
            this.strProvice = new string[] { "北京", "天津", "安徽", "福建", "甘肃", "广东", "广州", "广西", "贵州", "海南", "河北", "黑龙江", "河南", "湖北", "湖南", "内蒙古", "江苏", "江西", "吉林", "辽宁", "宁夏", "青海", "陕西", "山东", "上海", "山西", "四川", "深圳", "西藏", "新疆", "云南", "浙江", "重庆" };
            this.strIds = new string[] { "010", "022", "0551", "0591", "0931", "020", "020", "0771", "0851", "0898", "0311", "0451", "0371", "027", "0731", "0471", "025", "0791", "0431", "024", "0951", "0971", "029", "0531", "021", "0351", "028", "0755", "0891", "0991", "0871", "0571", "023" };
        }

        public List<ProviceModel> Total
        {
            get
            {
                // A fresh list is built on every read of Total.
                List<ProviceModel> lst = new List<ProviceModel>();
                // Convert.ToInt32 drops leading zeros, so "0551" becomes 551, and the two "020"
                // entries both give 20.
                for (int i = 0; i < this.strProvice.Length; i++)
                    lst.Add(new ProviceModel() { id = Convert.ToInt32(this.strIds[i]), Name = this.strProvice[i] });
                return lst;
            }
        }
    }
}
