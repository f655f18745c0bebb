using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;


namespace printer
{
    abstract class PrintTempletElement
    {




        /**
        * 绘制直线
        */
        internal abstract void DrawLine(float ax1, float ay1, float ax2,  float ay2, string color, int weight);


        /**
        * 绘制椭圆
        */
        internal abstract void DrawEllipse(float ax1, float ay1, float width, float height, string color, int weight);


        /**
        * 绘制矩形
        */
        internal abstract void DrawRectangle(float ax1, float ay1, float width, float height, string color, int weight);

        /**
         * 绘制文本
         */
        internal abstract void DrawString(string text, float ax1, float ay1, string font, float size, string color);



        /**
        * 绘制文本
        */
        internal abstract void DrawString(string text, float ax1, float ay1, float width, float height, string font, float size,bool bold,  bool italic, string color, string align, string vertical);


        /**
        * 绘制图片
        */
        internal abstract void DrawImage(string code, float ax1, float ay1, float width, float height);


        /**
        * 绘制条码
        */
        internal abstract void DrawBarcode(string code, float ax1, float ay1, float width, float height);


        /**
        * 绘制二维码
        */
        internal abstract void DrawQrcode(string code, float ax1, float ay1, float width, float height);

        internal void DrawMarkElement()
        {


            // peach-printer提供技术支持
            DrawString("peach-printer打印控件提供支持", 0, 0, "simsun",9, EditorConstant.授权水印颜色);

        }


        internal void DrawLineElement(PElement item)
        {

            if (PrintConstant.线性椭圆类别.Equals(item.type))
            {

                DrawEllipse(item.ax1, item.ay1, (item.ax2 - item.ax1), (item.ay2 - item.ay1), item.color, item.weight);

            }
            else if (PrintConstant.线性矩形类别.Equals(item.type))
            {

                DrawRectangle(item.ax1, item.ay1, (item.ax2 - item.ax1), (item.ay2 - item.ay1), item.color, item.weight);
            }
            else
            {
                DrawLine(item.ax1, item.ay1, item.ax2, item.ay2, item.color, item.weight);



            }

        }



        internal void DrawTextElement(PElement item, Dictionary<string,string> argsdict)
        {

            string value;
            if (PrintConstant.文本类别.Equals(item.type))
            {
                value = item.text;
            }
            else if (PrintConstant.变量类别.Equals(item.type))
            {

                // 缺少的变量打印为空
                value = argsdict.TryGetValue(item.text, out value) ? value : "";
            }
            else
            {

                value = PrintTempletDocument.ReplaceArgs(item.text, argsdict);
            }



            DrawString(value, item.ax1, item.ay1, (item.ax2 - item.ax1), (item.ay2 - item.ay1), item.font, item.size, item.bold, item.italic, item.color, item.align, item.vertical);
        }

        internal void DrawImageElement(PElement item)
        {
            DrawImage(item.code, item.ax1, item.ay1, (item.ax2 - item.ax1), (item.ay2 - item.ay1));
        }


        internal void DrawQrcodeElement(PElement item, Dictionary<string, string> argsdict)
        {
            string value;
            if (PrintConstant.变量类别.Equals(item.type))
            {
                value = argsdict[item.code];
            }
            else
            {
                value = item.code;
            }


            DrawQrcode(value, item.ax1, item.ay1, (item.ax2 - item.ax1), (item.ay2 - item.ay1));

        }

        internal void DrawBarcodeElement(PElement item, Dictionary<string, string> argsdict)
        {
            string value;
            if (PrintConstant.变量类别.Equals(item.type))
            {
                value = argsdict[item.code];
            }
            else
            {
                value = item.code;
            }

            DrawBarcode(value, item.ax1, item.ay1, (item.ax2 - item.ax1), (item.ay2 - item.ay1));

        }

        internal void DrawListElement(PElement item, int page, Dictionary<string, string> argsdict)
        {



            this.DrawListElementBorder(item, page);


            this.DrawListContent(item, page, argsdict);
        }


        private void DrawListElementBorder(PElement item, int page)
        {
            
            float height = item.ay2 - item.ay1;

            float offsetY = 0;

            if (item.title && (height - offsetY) >= item.titleHeight)
            {
         



                if (item.titleTop)
                {
                    DrawLine(item.ax1, item.ay1, item.ax2, item.ay1, item.borderColor, item.borderWeight);
                }

                if (item.titleLeft)
                {
                    DrawLine(item.ax1, item.ay1, item.ax1, item.ay1 + item.titleHeight, item.borderColor, item.borderWeight);

                }
                if (item.titleRight)
                {
                    DrawLine(item.ax2, item.ay1, item.ax2, item.ay1 + item.titleHeight, item.borderColor, item.borderWeight);


                }
                if (item.titleInside)
                {
                    float offsetWidth = 0;
                    for (int col = 0; col < item.cols.Length - 1; col++)
                    {
                        PListElementCol col1 = item.cols[col];

                        
                        if (item.ax1 + offsetWidth + col1.width >= item.ax2)
                        {
                            break;
                        }
                        DrawLine(item.ax1 + offsetWidth + col1.width, item.ay1, item.ax1 + offsetWidth + col1.width, item.ay1 + item.titleHeight, item.borderColor, item.borderWeight);
                        offsetWidth += col1.width;

                    }

                }
                if (item.titleBottom&&!item.rowTop)
                {
                    DrawLine(item.ax1, item.ay1 + item.titleHeight, item.ax2, item.ay1 + item.titleHeight, item.borderColor, item.borderWeight);
                }

                offsetY += item.titleHeight;

            }

            int start = item.pageRowCount * (page - 1);
            int end = Math.Min(item.rows.Length, item.pageRowCount * (page));


            if (item.rowfill)
            {
                //补全模式
                end = item.pageRowCount * page;
            }

            for (int i = start; i < end; i++)
            {

                if (i == start)
                {
                    if (item.rowTop)
                    {
                        DrawLine(item.ax1, item.ay1 + offsetY, item.ax2, item.ay1 + offsetY, item.borderColor, item.borderWeight);
                    }

                }

                if (i == end - 1)
                {
                    if (item.rowBottom)
                    {
                        DrawLine(item.ax1, item.ay1 + offsetY +  item.rowHeight, item.ax2, item.ay1 + offsetY + item.rowHeight, item.borderColor, item.borderWeight);
                    }

                }
                else
                {

                    //内部横线
                    if (item.rowInsideV)
                    {
                        DrawLine(item.ax1, item.ay1 + offsetY + item.rowHeight, item.ax2, item.ay1 + offsetY + item.rowHeight, item.borderColor, item.borderWeight);
                    }



                }


                if (item.rowLeft)
                {
                    DrawLine(item.ax1, item.ay1+ offsetY, item.ax1, item.ay1+ offsetY + item.rowHeight, item.borderColor, item.borderWeight);

                }

                if (item.rowRight)
                {
                    DrawLine(item.ax2, item.ay1 + offsetY, item.ax2, item.ay1 + offsetY + item.rowHeight, item.borderColor, item.borderWeight);

                }

                if (item.rowInsideH)
                {


                    float offsetWidth = 0;
                    for (int col = 0; col < item.cols.Length - 1; col++)
                    {
                        PListElementCol col1 = item.cols[col];
                        if (item.ax1 + offsetWidth + col1.width >= item.ax2)
                        {
                            break;
                        }
                        DrawLine(item.ax1 + offsetWidth + col1.width, item.ay1 + offsetY, item.ax1 + offsetWidth + col1.width, item.ay1 + offsetY + item.rowHeight, item.borderColor, item.borderWeight);
                        offsetWidth += col1.width;

                    }


                }

                offsetY += item.rowHeight;


            }


            if (item.footer && (height - offsetY) >= item.footerHeight )
            {

                if (item.footerTop && !item.rowBottom)
                {
                    DrawLine(item.ax1, item.ay1 + offsetY, item.ax2, item.ay1 + offsetY, item.borderColor, item.borderWeight);
                }

                if (item.footerLeft)
                {
                    DrawLine(item.ax1, item.ay1 + offsetY, item.ax1, item.ay1 + offsetY + item.footerHeight, item.borderColor, item.borderWeight);
                }
                if (item.footerRight)
                {
                    DrawLine(item.ax2, item.ay1 + offsetY, item.ax2, item.ay1 + offsetY + item.footerHeight, item.borderColor, item.borderWeight);

                }
                if (item.footerBottom)
                {
                    DrawLine(item.ax1, item.ay1 + offsetY + item.footerHeight, item.ax2, item.ay1 + offsetY + item.footerHeight, item.borderColor, item.borderWeight);
                }

                if (item.footerInside)
                {
                    int colspan = 0;
                    float offsetWidth = 0;
                    float colWidth = 0;
                    for (int col = 0; col < item.cols.Length-1; col++)
                    {
                        PListElementCol col1 = item.cols[col];
                        
                        if (colspan - 1 > 0)
                        {
                            colWidth += col1.width;
                            colspan--;

                        }
                        else if(colspan==1)
                        {

                            colWidth += col1.width;
                            if (item.ax1 + offsetWidth + colWidth < item.ax2)
                            {
                                DrawLine(item.ax1 + offsetWidth + colWidth, item.ay1 + offsetY, item.ax1 + offsetWidth + colWidth, item.ay1 + offsetY + item.footerHeight, item.borderColor, item.borderWeight);
                            }



                            offsetWidth += colWidth;
                            colspan = 0;
                            colWidth = 0;


                        }
                        else if(col1.footerColspan>1)
                        {
                            colWidth = col1.width;
                            colspan = col1.footerColspan - 1;
                        }
                        else
                        {

                            if (item.ax1 + offsetWidth + col1.width < item.ax2)
                            {
                                DrawLine(item.ax1 + offsetWidth + col1.width, item.ay1 + offsetY, item.ax1 + offsetWidth + col1.width, item.ay1 + offsetY + item.footerHeight, item.borderColor, item.borderWeight);
                              

                            }

                            offsetWidth += col1.width;
                        }
                    }

                }
            }


        }



        private void DrawListContent(PElement item, int page, Dictionary<string, string> argsdict)
        {


            float offsetY = 0;

            float accHeight = item.ay2 - item.ay1;

            float accWidth = item.ax2 - item.ax1;

            if (item.title&&(item.titleHeight + offsetY <= accHeight))
            {

                float offsetWidth = 0;
                for (int cc = 0; cc < item.cols.Length; cc++)
                {

                    PListElementCol col = item.cols[cc];

                    if (offsetWidth >= item.ax2-item.ax1)
                    {
                        break;
                    }
                    float width1 = col.width;

                    if (cc == (item.cols.Length - 1))
                    {
                        width1 = (item.ax2 - item.ax1) - offsetWidth ;
                    }

                    DrawString(col.title, item.ax1+offsetWidth, item.ay1 + offsetY , width1, item.titleHeight, col.font, col.size, col.bold, col.italic, col.color, col.align, col.vertical);
                    offsetWidth += col.width;

                } 
                    offsetY += item.titleHeight;


            }

            int start = item.pageRowCount * (page - 1);
            int end = Math.Min(item.rows.Length, item.pageRowCount * (page));

         

            Dictionary<string, decimal> pagepram=new Dictionary<string, decimal>();
            pagepram.Add("pcount", Math.Min(item.pageRowCount, item.rows.Length- item.pageRowCount * (page - 1)));


            foreach(string key in item.summary.Keys)
            {
                pagepram.Add(key, item.summary[key]);
            }

            for (int r = start; r < end; r++)
            {

                Dictionary<string, string> row = item.rows[r];

                float offsetWidth = 0;
                for (int cc = 0; cc < item.cols.Length; cc++)
                {

                    PListElementCol col = item.cols[cc];

                    if (offsetWidth >= item.ax2 - item.ax1)
                    {
                        break;
                    }

                    if (row.ContainsKey(col.field))
                    {

                        if (PrintConstant.文本单元格.Equals(col.display))
                        {

                            float width = col.width;
                            if (cc == (item.cols.Length - 1))
                            {
                                width = (item.ax2-item.ax1) - offsetWidth;
                            }

                           

                            string value = row[col.field];
                            CalcPageData(pagepram, value, item.cols[cc].field);


                            DrawString(value, item.ax1 + offsetWidth, item.ay1 + offsetY, width, item.rowHeight, col.font, col.size, col.bold, col.italic, col.color, col.align, col.vertical);
                        }

                    }


                    offsetWidth += col.width;


                }

                offsetY += item.rowHeight;


            }

            if (item.rowfill)
            {
                if (item.pageRowCount * page > item.rows.Length)
                {
                    offsetY +=( item.rowHeight * (item.pageRowCount * page - item.rows.Length));
                }
            }


            if (item.footer && (item.footerHeight + offsetY <= accHeight))
            {

                float offsetWidth = 0;

                int colspan = 0;
                float colWidth = 0;

                PListElementCol col0 = null;
                for (int cc = 0; cc < item.cols.Length; cc++)
                {

                    PListElementCol col = item.cols[cc];

                    if (offsetWidth >= accWidth)
                    {
                        break;
                    }


                    if (colspan - 1 > 0)
                    {
                        colWidth += col.width;
                        colspan--;


                    }
                    else if (colspan == 1)
                    {
                        colWidth += col.width;

                        DrawListFooterContent(item, col0, cc, colWidth, offsetWidth, offsetY , argsdict, pagepram);

                        offsetWidth += colWidth;
                        colspan = 0;
                        colWidth = 0;
                        col0 = null;
                    }
                    else if (col.footerColspan > 1)
                    {
                        colWidth = col.width;
                        colspan = col.footerColspan - 1;
                        col0 = col;
                    }
                    else
                    {
      
                        DrawListFooterContent(item, col, cc, col.width, offsetWidth, offsetY, argsdict, pagepram);

                        offsetWidth += col.width;
                    }



                }



            }





        }

        private void DrawListFooterContent(PElement item, PListElementCol col, int colIndex,float colwidth, float offsetXtemp, float offsetYtemp, Dictionary<string, string> argsdict, Dictionary<string, decimal> summary)
        {

            float pageWidth = item.ax2 - item.ax1 - offsetXtemp;
            float width1 = Math.Min( pageWidth, colwidth);

            if (colIndex == item.cols.Length - 1)
            {
                width1 = pageWidth;

            }

            string value = PrintTempletDocument.ReplaceArgs(col.footerText, argsdict);
            value = PrintTempletDocument.ReplaceArgs(value, summary);

            DrawString(value, item.ax1 + offsetXtemp, item.ay1 + offsetYtemp, width1, item.footerHeight, col.font, col.size, col.bold, col.italic, col.color, col.align, col.vertical);


        }


        private void CalcPageData(Dictionary<string, decimal> args, string data, string field)
        {

            string key= "psum(" + field + ")";
            if (PrintUtils.IsNumber(data))
            {
                if (args.ContainsKey(key))
                {
                    decimal v = args[key];
                    args.Remove(key);
                    args.Add(key, Decimal.Add(PrintUtils.ToNumber(data), v));
                }
                else
                {
                    args.Add(key, PrintUtils.ToNumber(data));
                }

            }



        }


    }
}
