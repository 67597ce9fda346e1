internal partial class Module1
{
	internal static unsafe int LoadLineChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._LineChart* lineChart, ChartsWindows.GeneralProperties generalProperties)
	{
		DocumentFormat.OpenXml.Drawing.Charts.LineChart lineChart2;
		if (!(chartElement == null) && !(generalProperties == null))
		{
			lineChart2 = (DocumentFormat.OpenXml.Drawing.Charts.LineChart)chartElement;
			int num = 1;
			lineChart->varyColors = 1;
			if (lineChart2.VaryColors != null && (object)lineChart2.VaryColors.Val != null && lineChart2.VaryColors.Val.HasValue)
			{
				lineChart->varyColors = (lineChart2.VaryColors.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.ShowMarker firstChild = lineChart2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.ShowMarker>();
			if (firstChild != null && (object)firstChild.Val != null && firstChild.Val.HasValue)
			{
				lineChart->showMarker = (firstChild.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.Smooth firstChild2 = lineChart2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Smooth>();
			if (firstChild2 != null && (object)firstChild2.Val != null && firstChild2.Val.HasValue)
			{
				lineChart->smooth = (firstChild2.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels firstChild3 = lineChart2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (firstChild3 != null)
			{
				lineChart->dataLabelsExist = 1;
				num = ReadDataLabels(firstChild3, &lineChart->dataLabels, generalProperties);
			}
			return num;
		}
		return -13;
	}

	internal static unsafe int LoadPieChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._PieChart* pieChart, ChartsWindows.GeneralProperties generalProperties)
	{
		if (!(chartElement == null) && !(generalProperties == null))
		{
			int num = 1;
			DocumentFormat.OpenXml.Drawing.Charts.VaryColors firstChild = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.VaryColors>();
			if (firstChild != null && (object)firstChild.Val != null && firstChild.Val.HasValue)
			{
				pieChart->varyColors = (firstChild.Val.Value ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels firstChild2 = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (firstChild2 != null)
			{
				pieChart->dataLabelsExist = 1;
				num = ReadDataLabels(firstChild2, &pieChart->dataLabels, generalProperties);
			}
			DocumentFormat.OpenXml.Drawing.Charts.FirstSliceAngle firstChild3 = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.FirstSliceAngle>();
			if (firstChild3 != null && (object)firstChild3.Val != null && firstChild3.Val.HasValue)
			{
				pieChart->firstSliceAngle = (int)firstChild3.Val.Value;
			}
			return num;
		}
		return -13;
	}

	internal static unsafe int LoadRadarChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._RadarChart* radarChart, ChartsWindows.GeneralProperties generalProperties)
	{
		if (!(chartElement == null) && !(generalProperties == null))
		{
			DocumentFormat.OpenXml.Drawing.Charts.RadarChart radarChart2 = (DocumentFormat.OpenXml.Drawing.Charts.RadarChart)chartElement;
			int num = 1;
			if (radarChart2.RadarStyle != null && (object)radarChart2.RadarStyle.Val != null && radarChart2.RadarStyle.Val.HasValue && radarChart2.RadarStyle.Val.InnerText != null)
			{
				string innerText = radarChart2.RadarStyle.Val.InnerText;
				if (!(innerText == "filled"))
				{
					if (!(innerText == "marker"))
					{
						if (innerText == "standard")
						{
							radarChart->style = 2;
						}
					}
					else
					{
						radarChart->style = 1;
					}
				}
				else
				{
					radarChart->style = 0;
				}
			}
			radarChart->varyColors = 1;
			if (radarChart2.VaryColors != null && (object)radarChart2.VaryColors.Val != null && radarChart2.VaryColors.Val.HasValue)
			{
				radarChart->varyColors = (radarChart2.VaryColors.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels firstChild = radarChart2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (firstChild != null)
			{
				radarChart->dataLabelsExist = 1;
				num = ReadDataLabels(firstChild, &radarChart->dataLabels, generalProperties);
			}
			return num;
		}
		return -13;
	}

	internal static unsafe int LoadScatterChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._ScatterChart* scatterChart, ChartsWindows.GeneralProperties generalProperties)
	{
		if (!(chartElement == null) && !(generalProperties == null))
		{
			DocumentFormat.OpenXml.Drawing.Charts.ScatterChart scatterChart2 = (DocumentFormat.OpenXml.Drawing.Charts.ScatterChart)chartElement;
			int num = 1;
			if (scatterChart2.ScatterStyle != null && (object)scatterChart2.ScatterStyle.Val != null && scatterChart2.ScatterStyle.Val.HasValue && scatterChart2.ScatterStyle.Val.InnerText != null)
			{
				switch (scatterChart2.ScatterStyle.Val.InnerText)
				{
				case "line":
					scatterChart->style = 1;
					break;
				case "lineMarker":
					scatterChart->style = 2;
					break;
				case "marker":
					scatterChart->style = 3;
					break;
				case "none":
					scatterChart->style = 0;
					break;
				case "smooth":
					scatterChart->style = 4;
					break;
				case "smoothMarker":
					scatterChart->style = 5;
					break;
				}
			}
			scatterChart->varyColors = 1;
			if (scatterChart2.VaryColors != null && (object)scatterChart2.VaryColors.Val != null && scatterChart2.VaryColors.Val.HasValue)
			{
				scatterChart->varyColors = (scatterChart2.VaryColors.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels firstChild = scatterChart2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (firstChild != null)
			{
				scatterChart->dataLabelsExist = 1;
				num = ReadDataLabels(firstChild, &scatterChart->dataLabels, generalProperties);
			}
			return num;
		}
		return -13;
	}

	internal static ChartsWindows._SeriesGrouping GetSeriesGrouping(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._CHARTTYPE chartType)
	{
		if (chartElement == null)
		{
			return ChartsWindows._SeriesGrouping.STANDARD;
		}
		string text = null;
		ChartsWindows._SeriesGrouping result = ChartsWindows._SeriesGrouping.STANDARD;
		switch (chartType)
		{
		case ChartsWindows._CHARTTYPE.AREA:
		case ChartsWindows._CHARTTYPE.LINE:
		case ChartsWindows._CHARTTYPE.SCATTER:
		case ChartsWindows._CHARTTYPE.RADAR:
		{
			DocumentFormat.OpenXml.Drawing.Charts.Grouping firstChild = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Grouping>();
			if (firstChild != null && (object)firstChild.Val != null && firstChild.Val.HasValue)
			{
				text = firstChild.Val;
			}
			break;
		}
		case ChartsWindows._CHARTTYPE.BAR:
		case ChartsWindows._CHARTTYPE.BAR_3D:
		{
			DocumentFormat.OpenXml.Drawing.Charts.BarGrouping firstChild2 = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.BarGrouping>();
			if (firstChild2 != null && (object)firstChild2.Val != null && firstChild2.Val.HasValue)
			{
				text = firstChild2.Val;
			}
			break;
		}
		case ChartsWindows._CHARTTYPE.PIE:
		case ChartsWindows._CHARTTYPE.HIGH_LOW:
		case ChartsWindows._CHARTTYPE.STOCK_HLC:
		case ChartsWindows._CHARTTYPE.STOCK_OHLC:
		case ChartsWindows._CHARTTYPE.NORMALIZED_STOCK_HLC:
		case ChartsWindows._CHARTTYPE.NORMALIZED_STOCK_OHLC:
			break;
		}
		if (text != null)
		{
			if (text == "percentStacked")
			{
				result = ChartsWindows._SeriesGrouping.PERCENT_STACKED;
			}
			else if (text == "stacked")
			{
				result = ChartsWindows._SeriesGrouping.STACKED;
			}
			else if (text == "standard")
			{
				result = ChartsWindows._SeriesGrouping.STANDARD;
			}
			else if (text == "clustered")
			{
				result = ChartsWindows._SeriesGrouping.CLUSTERED;
			}
		}
		return result;
	}

	internal static unsafe int DrawChartPart(ChartsWindows.GeneralProperties generalProps, ltdrw.Engine* engineDispatch, DocumentFormat.OpenXml.Packaging.ChartPart chartpart, L_RECTD* chartRect, double scale)
	{
		int result = 1;
		if (generalProps != null && chartpart != null && chartpart.ChartSpace != null)
		{
			DocumentFormat.OpenXml.Drawing.Charts.Chart firstChild = chartpart.ChartSpace.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Chart>();
			if (firstChild != null)
			{
				DocumentFormat.OpenXml.Drawing.Charts.PlotArea firstChild2 = firstChild.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.PlotArea>();
				if (firstChild2 != null)
				{
					DocumentFormat.OpenXml.Drawing.Charts.Pie3DChart firstChild3 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Pie3DChart>();
					DocumentFormat.OpenXml.Drawing.Charts.PieChart firstChild4 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.PieChart>();
					DocumentFormat.OpenXml.Drawing.Charts.BarChart firstChild5 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.BarChart>();
					DocumentFormat.OpenXml.Drawing.Charts.Bar3DChart firstChild6 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Bar3DChart>();
					DocumentFormat.OpenXml.Drawing.Charts.LineChart firstChild7 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.LineChart>();
					DocumentFormat.OpenXml.Drawing.Charts.ScatterChart firstChild8 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.ScatterChart>();
					DocumentFormat.OpenXml.Drawing.Charts.RadarChart firstChild9 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.RadarChart>();
					DocumentFormat.OpenXml.Drawing.Charts.AreaChart firstChild10 = firstChild2.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.AreaChart>();
					if (firstChild3 != null)
					{
						result = DrawPie3DChart(generalProps, engineDispatch, chartpart.ChartSpace, chartRect, scale);
					}
					else if (firstChild8 != null || firstChild9 != null || firstChild10 != null || firstChild7 != null || firstChild5 != null || firstChild6 != null || firstChild4 != null)
					{
						result = DrawChart(chartpart.ChartSpace, generalProps, engineDispatch, chartRect);
					}
				}
			}
		}
		return result;
	}

	internal static unsafe void DeleteTitle(int line, char* fileName, ChartsWindows.Title* p)
	{
		if (p != null)
		{
			L_ResourceRemove(RESOURCE_TYPE.RESOURCE_CLASS, (void*)p, line, fileName);
			FreeTitle(p);
			delete((void*)p, 328u);
		}
	}

	internal static unsafe void DeleteChartData(int line, char* fileName, ChartsWindows.ChartData* p)
	{
		if (p != null)
		{
			L_ResourceRemove(RESOURCE_TYPE.RESOURCE_CLASS, (void*)p, line, fileName);
			FreeChartData(p);
			delete((void*)p, 48u);
		}
	}

	internal static int CountVisibleSlides(PptxWindows.Pptx pPptx)
	{
		int num = 0;
		DocumentFormat.OpenXml.Presentation.SlideId slideId = (DocumentFormat.OpenXml.Presentation.SlideId)pPptx.PptxDoc.PresentationPart.Presentation.SlideIdList.FirstChild;
		if (slideId != null)
		{
			do
			{
				if (slideId.RelationshipId != null)
				{
					DocumentFormat.OpenXml.Packaging.SlidePart slidePart = (DocumentFormat.OpenXml.Packaging.SlidePart)pPptx.PptxDoc.PresentationPart.GetPartById(slideId.RelationshipId);
					if (slidePart != null && slidePart.Slide != null && (slidePart.Slide.Show == null || (slidePart.Slide.Show != null && (bool)slidePart.Slide.Show)))
					{
						num++;
					}
				}
				slideId = slideId.NextSibling<DocumentFormat.OpenXml.Presentation.SlideId>();
			}
			while (slideId != null);
		}
		return num;
	}

	internal static unsafe DocumentFormat.OpenXml.Packaging.SlidePart GetVisibleSlidePart(PptxWindows.Pptx pPptx, PptxWindows._PPTXOPTIONS* pLoadOptions)
	{
		uint num = 0;
		DocumentFormat.OpenXml.Presentation.SlideId slideId = (DocumentFormat.OpenXml.Presentation.SlideId)pPptx.PptxDoc.PresentationPart.Presentation.SlideIdList.FirstChild;
		if (slideId != null)
		{
			do
			{
				if (slideId.RelationshipId != null)
				{
					DocumentFormat.OpenXml.Packaging.SlidePart slidePart = (DocumentFormat.OpenXml.Packaging.SlidePart)pPptx.PptxDoc.PresentationPart.GetPartById(slideId.RelationshipId);
					if (slidePart != null && slidePart.Slide != null && (slidePart.Slide.Show == null || (slidePart.Slide.Show != null && (bool)slidePart.Slide.Show)))
					{
						num += 1u;
						if (pLoadOptions->nPageNumber == (int)num)
						{
							return slidePart;
						}
					}
				}
				slideId = slideId.NextSibling<DocumentFormat.OpenXml.Presentation.SlideId>();
			}
			while (slideId != null);
			return null;
		}
		return null;
	}

	internal static unsafe void CopyPptxOptions(PptxWindows.PptxOptions DestOptions, PptxWindows._PPTXOPTIONS* pSrcOptions)
	{
		if (pSrcOptions != null)
		{
			DestOptions.bEnabled = pSrcOptions->bEnabled;
			DestOptions.dPageWidth = pSrcOptions->dPageWidth;
			DestOptions.dPageHeight = pSrcOptions->dPageHeight;
			DestOptions.uPageNumber = (uint)pSrcOptions->nPageNumber;
			DestOptions.uXResolution = (uint)pSrcOptions->nXResolution;
			DestOptions.uYResolution = (uint)pSrcOptions->nYResolution;
			return;
		}
		DestOptions.bEnabled = 0;
		DestOptions.uPageNumber = 1u;
		DestOptions.uXResolution = 96u;
		DestOptions.uYResolution = 96u;
	}

	internal static unsafe void GetShapeDimensions(PptxWindows.Pptx Pptx, PptxWindows._PPTXRECT2* rcDimensions, DocumentFormat.OpenXml.Presentation.ShapeProperties SpProperties)
	{
		long val = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.Y));
		rcDimensions->dTop = (double)((int)Pptx.Options.uYResolution) * (double)val / 914400.0;
		long val2 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.X));
		rcDimensions->dLeft = (double)((int)Pptx.Options.uXResolution) * (double)val2 / 914400.0;
		long val3 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cx));
		rcDimensions->dWidth = (double)((int)Pptx.Options.uXResolution) * (double)val3 / 914400.0;
		long val4 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cy));
		rcDimensions->dHeight = (double)((int)Pptx.Options.uYResolution) * (double)val4 / 914400.0;
	}

	internal static unsafe void GetShapeDimensions(PptxWindows.Pptx Pptx, PptxWindows._PPTXRECT2* rcDimensions, DocumentFormat.OpenXml.Office.Drawing.ShapeProperties SpProperties)
	{
		long val = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.Y));
		rcDimensions->dTop = (double)((int)Pptx.Options.uYResolution) * (double)val / 914400.0;
		long val2 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.X));
		rcDimensions->dLeft = (double)((int)Pptx.Options.uXResolution) * (double)val2 / 914400.0;
		long val3 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cx));
		rcDimensions->dWidth = (double)((int)Pptx.Options.uXResolution) * (double)val3 / 914400.0;
		long val4 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cy));
		rcDimensions->dHeight = (double)((int)Pptx.Options.uYResolution) * (double)val4 / 914400.0;
	}

	internal static unsafe void MapToGroupCoordinates(PptxWindows._PPTXRECT2* rcDimensions, PptxWindows.PptxManagedRect GrpSpDimensions, PptxWindows.PptxManagedRect GrpSpChDimensions)
	{
		rcDimensions->dTop = (rcDimensions->dTop - GrpSpChDimensions.Top) / GrpSpChDimensions.Height * GrpSpDimensions.Height + GrpSpDimensions.Top;
		rcDimensions->dLeft = (rcDimensions->dLeft - GrpSpChDimensions.Left) / GrpSpChDimensions.Width * GrpSpDimensions.Width + GrpSpDimensions.Left;
		rcDimensions->dWidth = rcDimensions->dWidth / GrpSpChDimensions.Width * GrpSpDimensions.Width;
		rcDimensions->dHeight = rcDimensions->dHeight / GrpSpChDimensions.Height * GrpSpDimensions.Height;
	}

	internal static int GetGroupDimensions(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.OpenXmlElement Element, PptxWindows.PptxManagedRect GrpSpDimensions, PptxWindows.PptxManagedRect GrpSpChDimensions, int bIsLayout)
	{
		if (Element is DocumentFormat.OpenXml.Presentation.GroupShape)
		{
			if (bIsLayout == 0 || Pptx.CurrentPart == PptxWindows._PPTXCURRENTPART.PPTX_PART_LAYOUT || Pptx.CurrentPart == PptxWindows._PPTXCURRENTPART.PPTX_PART_MASTER)
			{
				DocumentFormat.OpenXml.Presentation.GroupShapeProperties firstChild = Element.GetFirstChild<DocumentFormat.OpenXml.Presentation.GroupShapeProperties>();
				if (firstChild.TransformGroup.ChildOffset != null && firstChild.TransformGroup.ChildExtents != null)
				{
					long num = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild.TransformGroup.Offset.Y));
					GrpSpDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)num / 914400.0;
					long num2 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild.TransformGroup.Offset.X));
					GrpSpDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)num2 / 914400.0;
					long num3 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild.TransformGroup.Extents.Cx));
					GrpSpDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)num3 / 914400.0;
					long num4 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild.TransformGroup.Extents.Cy));
					GrpSpDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)num4 / 914400.0;
					DocumentFormat.OpenXml.OpenXmlAttribute attribute = firstChild.TransformGroup.ChildOffset.GetAttribute("y", "");
					long num5 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute.Value));
					GrpSpChDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)num5 / 914400.0;
					DocumentFormat.OpenXml.OpenXmlAttribute attribute2 = firstChild.TransformGroup.ChildOffset.GetAttribute("x", "");
					long num6 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute2.Value));
					GrpSpChDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)num6 / 914400.0;
					DocumentFormat.OpenXml.OpenXmlAttribute attribute3 = firstChild.TransformGroup.ChildExtents.GetAttribute("cx", "");
					long num7 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute3.Value));
					GrpSpChDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)num7 / 914400.0;
					DocumentFormat.OpenXml.OpenXmlAttribute attribute4 = firstChild.TransformGroup.ChildExtents.GetAttribute("cy", "");
					long num8 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute4.Value));
					GrpSpChDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)num8 / 914400.0;
					return 1;
				}
			}
		}
		else if (Element is DocumentFormat.OpenXml.Office.Drawing.GroupShape && bIsLayout == 0)
		{
			DocumentFormat.OpenXml.Office.Drawing.GroupShapeProperties firstChild2 = Element.GetFirstChild<DocumentFormat.OpenXml.Office.Drawing.GroupShapeProperties>();
			if (firstChild2.TransformGroup.ChildOffset != null && firstChild2.TransformGroup.ChildExtents != null)
			{
				long num9 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild2.TransformGroup.Offset.Y));
				GrpSpDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)num9 / 914400.0;
				long num10 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild2.TransformGroup.Offset.X));
				GrpSpDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)num10 / 914400.0;
				long num11 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild2.TransformGroup.Extents.Cx));
				GrpSpDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)num11 / 914400.0;
				long num12 = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(firstChild2.TransformGroup.Extents.Cy));
				GrpSpDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)num12 / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute attribute5 = firstChild2.TransformGroup.ChildOffset.GetAttribute("y", "");
				long num13 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute5.Value));
				GrpSpChDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)num13 / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute attribute6 = firstChild2.TransformGroup.ChildOffset.GetAttribute("x", "");
				long num14 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute6.Value));
				GrpSpChDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)num14 / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute attribute7 = firstChild2.TransformGroup.ChildExtents.GetAttribute("cx", "");
				long num15 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute7.Value));
				GrpSpChDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)num15 / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute attribute8 = firstChild2.TransformGroup.ChildExtents.GetAttribute("cy", "");
				long num16 = (long)System.Convert.ToDouble(System.Convert.ToInt64(attribute8.Value));
				GrpSpChDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)num16 / 914400.0;
				return 1;
			}
		}
		return 0;
	}

	internal static DocumentFormat.OpenXml.Packaging.OpenXmlPart GetCurrentPart(PptxWindows.Pptx Pptx)
	{
		switch (Pptx.CurrentPart)
		{
		case PptxWindows._PPTXCURRENTPART.PPTX_PART_SLIDE:
			return Pptx.MyPptxSlide.PptxSlidePart;
		case PptxWindows._PPTXCURRENTPART.PPTX_PART_LAYOUT:
			return Pptx.MyPptxSlide.PptxSlidePart.SlideLayoutPart;
		case PptxWindows._PPTXCURRENTPART.PPTX_PART_MASTER:
			return Pptx.MyPptxSlide.PptxSlideMasterPart;
		case PptxWindows._PPTXCURRENTPART.PPTX_PART_SMARTART:
			return Pptx.SmartArtPart;
		}
		return Pptx.MyPptxSlide.PptxSlidePart;
	}

	internal static double ParsePercentage(string stringValue)
	{
		double result = 0.0;
		if (stringValue != null)
		{
			if (stringValue.EndsWith("%"))
			{
				System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
				char[] anyOf = "%".ToCharArray();
				result = (float)(System.Convert.ToDouble(stringValue.Split(anyOf, System.StringSplitOptions.RemoveEmptyEntries)[0], provider) / 100.0);
			}
			else
			{
				result = (double)System.Convert.ToInt64(stringValue) / 100000.0;
			}
		}
		return result;
	}
}
