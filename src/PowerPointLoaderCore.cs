internal partial class Module1
{
	/// <summary>
	/// Fills the line-chart struct from a c:lineChart element and returns 1, or the ReadDataLabels
	/// result when data labels exist, or -13 when chartElement or generalProperties is null. The
	/// element is cast to LineChart without a type check, so callers must pass a LineChart.
	/// </summary>
	internal static unsafe int LoadLineChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._LineChart* lineChart, ChartsWindows.GeneralProperties generalProperties)
	{
		DocumentFormat.OpenXml.Drawing.Charts.LineChart lineChartElement;
		if (!(chartElement == null) && !(generalProperties == null))
		{
			lineChartElement = (DocumentFormat.OpenXml.Drawing.Charts.LineChart)chartElement;
			int result = 1;
			// varyColors starts at 1 so that a missing or empty VaryColors element leaves it on.
			// showMarker and smooth get no such default and keep whatever the struct already held.
			lineChart->varyColors = 1;
			if (lineChartElement.VaryColors != null && (object)lineChartElement.VaryColors.Val != null && lineChartElement.VaryColors.Val.HasValue)
			{
				// The comparison yields 1 only for an explicit true value. An explicit false gives
				// 0.
				lineChart->varyColors = (lineChartElement.VaryColors.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.ShowMarker showMarker = lineChartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.ShowMarker>();
			if (showMarker != null && (object)showMarker.Val != null && showMarker.Val.HasValue)
			{
				lineChart->showMarker = (showMarker.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.Smooth smooth = lineChartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Smooth>();
			if (smooth != null && (object)smooth.Val != null && smooth.Val.HasValue)
			{
				lineChart->smooth = (smooth.Val == true ? 1 : 0);
			}
			// Only the first DataLabels child is read. dataLabelsExist is set before parsing, so
			// it stays 1 even when ReadDataLabels reports a failure.
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels dataLabels = lineChartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (dataLabels != null)
			{
				lineChart->dataLabelsExist = 1;
				// The ReadDataLabels return code replaces the default 1 and becomes this method's
				// result. The labels are written straight into the struct through the field's
				// address.
				result = ReadDataLabels(dataLabels, &lineChart->dataLabels, generalProperties);
			}
			return result;
		}
		return -13;
	}

	/// <summary>
	/// Fills the pie-chart struct and returns 1, the ReadDataLabels code, or -13 on null input.
	/// Children are read through GetFirstChild on the base element, so no cast is made. varyColors
	/// has no default here and stays unchanged when absent.
	/// </summary>
	internal static unsafe int LoadPieChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._PieChart* pieChart, ChartsWindows.GeneralProperties generalProperties)
	{
		if (!(chartElement == null) && !(generalProperties == null))
		{
			int result = 1;
			DocumentFormat.OpenXml.Drawing.Charts.VaryColors varyColors = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.VaryColors>();
			if (varyColors != null && (object)varyColors.Val != null && varyColors.Val.HasValue)
			{
				pieChart->varyColors = (varyColors.Val.Value ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels dataLabels = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (dataLabels != null)
			{
				pieChart->dataLabelsExist = 1;
				result = ReadDataLabels(dataLabels, &pieChart->dataLabels, generalProperties);
			}
			// firstSliceAngle is copied as a plain integer with no range check. For example, a
			// stored value of 90 becomes 90.
			DocumentFormat.OpenXml.Drawing.Charts.FirstSliceAngle firstSliceAngle = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.FirstSliceAngle>();
			if (firstSliceAngle != null && (object)firstSliceAngle.Val != null && firstSliceAngle.Val.HasValue)
			{
				pieChart->firstSliceAngle = (int)firstSliceAngle.Val.Value;
			}
			return result;
		}
		return -13;
	}

	/// <summary>
	/// Fills the radar-chart struct from a RadarChart element, using the same return codes and
	/// data-label handling as LoadLineChart. The element is cast, so it must really be a
	/// RadarChart.
	/// </summary>
	internal static unsafe int LoadRadarChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._RadarChart* radarChart, ChartsWindows.GeneralProperties generalProperties)
	{
		if (!(chartElement == null) && !(generalProperties == null))
		{
			DocumentFormat.OpenXml.Drawing.Charts.RadarChart radarChartElement = (DocumentFormat.OpenXml.Drawing.Charts.RadarChart)chartElement;
			int result = 1;
			// The style is matched on the attribute's XML text. "filled" maps to 0, "marker" to 1
			// and "standard" to 2. Any other text leaves style as it was.
			if (radarChartElement.RadarStyle != null && (object)radarChartElement.RadarStyle.Val != null && radarChartElement.RadarStyle.Val.HasValue && radarChartElement.RadarStyle.Val.InnerText != null)
			{
				string radarStyle = radarChartElement.RadarStyle.Val.InnerText;
				if (!(radarStyle == "filled"))
				{
					if (!(radarStyle == "marker"))
					{
						if (radarStyle == "standard")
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
			// Defaults to 1, as in LoadLineChart, before an explicit VaryColors value can override
			// it.
			radarChart->varyColors = 1;
			if (radarChartElement.VaryColors != null && (object)radarChartElement.VaryColors.Val != null && radarChartElement.VaryColors.Val.HasValue)
			{
				radarChart->varyColors = (radarChartElement.VaryColors.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels dataLabels = radarChartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (dataLabels != null)
			{
				radarChart->dataLabelsExist = 1;
				result = ReadDataLabels(dataLabels, &radarChart->dataLabels, generalProperties);
			}
			return result;
		}
		return -13;
	}

	/// <summary>
	/// Fills the scatter-chart struct from a ScatterChart element, with the same null check,
	/// varyColors default and data-label handling as the other loaders.
	/// </summary>
	internal static unsafe int LoadScatterChart(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._ScatterChart* scatterChart, ChartsWindows.GeneralProperties generalProperties)
	{
		if (!(chartElement == null) && !(generalProperties == null))
		{
			DocumentFormat.OpenXml.Drawing.Charts.ScatterChart scatterChartElement = (DocumentFormat.OpenXml.Drawing.Charts.ScatterChart)chartElement;
			int result = 1;
			if (scatterChartElement.ScatterStyle != null && (object)scatterChartElement.ScatterStyle.Val != null && scatterChartElement.ScatterStyle.Val.HasValue && scatterChartElement.ScatterStyle.Val.InnerText != null)
			{
				// The XML text maps to codes as follows: none is 0, line is 1, lineMarker is 2,
				// marker is 3, smooth is 4 and smoothMarker is 5. An unlisted value leaves style
				// untouched.
				switch (scatterChartElement.ScatterStyle.Val.InnerText)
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
			if (scatterChartElement.VaryColors != null && (object)scatterChartElement.VaryColors.Val != null && scatterChartElement.VaryColors.Val.HasValue)
			{
				scatterChart->varyColors = (scatterChartElement.VaryColors.Val == true ? 1 : 0);
			}
			DocumentFormat.OpenXml.Drawing.Charts.DataLabels dataLabels = scatterChartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.DataLabels>();
			if (dataLabels != null)
			{
				scatterChart->dataLabelsExist = 1;
				result = ReadDataLabels(dataLabels, &scatterChart->dataLabels, generalProperties);
			}
			return result;
		}
		return -13;
	}

	/// <summary>
	/// Returns the series grouping of a chart element. It reads the child element that matches the
	/// chart type and maps its text to the enum. A null element, a type with no grouping child, an
	/// absent value or unknown text all give STANDARD.
	/// </summary>
	internal static ChartsWindows._SeriesGrouping GetSeriesGrouping(DocumentFormat.OpenXml.OpenXmlCompositeElement chartElement, ChartsWindows._CHARTTYPE chartType)
	{
		if (chartElement == null)
		{
			return ChartsWindows._SeriesGrouping.STANDARD;
		}
		string groupingValue = null;
		ChartsWindows._SeriesGrouping result = ChartsWindows._SeriesGrouping.STANDARD;
		switch (chartType)
		{
		case ChartsWindows._CHARTTYPE.AREA:
		case ChartsWindows._CHARTTYPE.LINE:
		case ChartsWindows._CHARTTYPE.SCATTER:
		case ChartsWindows._CHARTTYPE.RADAR:
		{
			// Area, line, scatter and radar charts keep their grouping in a c:grouping child.
			DocumentFormat.OpenXml.Drawing.Charts.Grouping grouping = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Grouping>();
			if (grouping != null && (object)grouping.Val != null && grouping.Val.HasValue)
			{
				groupingValue = grouping.Val;
			}
			break;
		}
		case ChartsWindows._CHARTTYPE.BAR:
		case ChartsWindows._CHARTTYPE.BAR_3D:
		{
			// Bar charts keep their grouping in the separate c:grouping element of the bar type,
			// read here as BarGrouping. "clustered" can only arrive through this path.
			DocumentFormat.OpenXml.Drawing.Charts.BarGrouping barGrouping = chartElement.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.BarGrouping>();
			if (barGrouping != null && (object)barGrouping.Val != null && barGrouping.Val.HasValue)
			{
				groupingValue = barGrouping.Val;
			}
			break;
		}
		// Pie and stock types have no grouping child. Types missing from this switch also leave
		// groupingValue null and so fall back to STANDARD.
		case ChartsWindows._CHARTTYPE.PIE:
		case ChartsWindows._CHARTTYPE.HIGH_LOW:
		case ChartsWindows._CHARTTYPE.STOCK_HLC:
		case ChartsWindows._CHARTTYPE.STOCK_OHLC:
		case ChartsWindows._CHARTTYPE.NORMALIZED_STOCK_HLC:
		case ChartsWindows._CHARTTYPE.NORMALIZED_STOCK_OHLC:
			break;
		}
		// The string comparisons are case-sensitive and exact. For example, "Stacked" would not
		// match and would keep STANDARD.
		if (groupingValue != null)
		{
			if (groupingValue == "percentStacked")
			{
				result = ChartsWindows._SeriesGrouping.PERCENT_STACKED;
			}
			else if (groupingValue == "stacked")
			{
				result = ChartsWindows._SeriesGrouping.STACKED;
			}
			else if (groupingValue == "standard")
			{
				result = ChartsWindows._SeriesGrouping.STANDARD;
			}
			else if (groupingValue == "clustered")
			{
				result = ChartsWindows._SeriesGrouping.CLUSTERED;
			}
		}
		return result;
	}

	/// <summary>
	/// Draws the chart held in a chart part into chartRect. It looks at the first plot-area child
	/// of each supported kind. A 3-D pie goes to DrawPie3DChart, which also takes scale. Any other
	/// supported kind goes to DrawChart. The method returns 1 when nothing is drawn, including when
	/// inputs are null or the part has no chart or plot area.
	/// </summary>
	internal static unsafe int DrawChartPart(ChartsWindows.GeneralProperties generalProps, ltdrw.Engine* engineDispatch, DocumentFormat.OpenXml.Packaging.ChartPart chartpart, L_RECTD* chartRect, double scale)
	{
		int result = 1;
		if (generalProps != null && chartpart != null && chartpart.ChartSpace != null)
		{
			DocumentFormat.OpenXml.Drawing.Charts.Chart chart = chartpart.ChartSpace.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Chart>();
			if (chart != null)
			{
				DocumentFormat.OpenXml.Drawing.Charts.PlotArea plotArea = chart.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.PlotArea>();
				if (plotArea != null)
				{
					DocumentFormat.OpenXml.Drawing.Charts.Pie3DChart pie3DChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Pie3DChart>();
					DocumentFormat.OpenXml.Drawing.Charts.PieChart pieChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.PieChart>();
					DocumentFormat.OpenXml.Drawing.Charts.BarChart barChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.BarChart>();
					DocumentFormat.OpenXml.Drawing.Charts.Bar3DChart bar3DChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Bar3DChart>();
					DocumentFormat.OpenXml.Drawing.Charts.LineChart lineChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.LineChart>();
					DocumentFormat.OpenXml.Drawing.Charts.ScatterChart scatterChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.ScatterChart>();
					DocumentFormat.OpenXml.Drawing.Charts.RadarChart radarChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.RadarChart>();
					DocumentFormat.OpenXml.Drawing.Charts.AreaChart areaChart = plotArea.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.AreaChart>();
					// A 3-D pie is checked first, so it wins even if the plot area also holds 2-D
					// chart elements.
					if (pie3DChart != null)
					{
						result = DrawPie3DChart(generalProps, engineDispatch, chartpart.ChartSpace, chartRect, scale);
					}
					else if (scatterChart != null || radarChart != null || areaChart != null || lineChart != null || barChart != null || bar3DChart != null || pieChart != null)
					{
						result = DrawChart(chartpart.ChartSpace, generalProps, engineDispatch, chartRect);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Releases a Title. The resource tracker entry is removed first, using the caller's line and
	/// file for bookkeeping. Then the contents are freed with FreeTitle, and last the block itself
	/// is deleted. A null pointer does nothing.
	/// </summary>
	internal static unsafe void DeleteTitle(int line, char* fileName, ChartsWindows.Title* p)
	{
		if (p != null)
		{
			L_ResourceRemove(RESOURCE_TYPE.RESOURCE_CLASS, (void*)p, line, fileName);
			FreeTitle(p);
			// The block is deleted after FreeTitle, because FreeTitle still reads through p.
			delete((void*)p, 328u);
		}
	}

	/// <summary>
	/// Releases a ChartData in the same three steps as DeleteTitle: the tracking entry is removed,
	/// the contents are freed, and then the block is deleted. Null is ignored.
	/// </summary>
	internal static unsafe void DeleteChartData(int line, char* fileName, ChartsWindows.ChartData* p)
	{
		if (p != null)
		{
			L_ResourceRemove(RESOURCE_TYPE.RESOURCE_CLASS, (void*)p, line, fileName);
			FreeChartData(p);
			delete((void*)p, 48u);
		}
	}

	/// <summary>
	/// Counts the slides in presentation order that resolve to a slide part and are shown. A slide
	/// without a show attribute counts as shown, and only an explicit false hides it. Ids with no
	/// relationship id, or whose part has no Slide, are skipped.
	/// </summary>
	internal static int CountVisibleSlides(PptxWindows.Pptx pPptx)
	{
		int visibleSlideCount = 0;
		// The first child of the slide id list is cast to SlideId. Later ids are found with
		// NextSibling of that type, which steps over other element kinds.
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
						visibleSlideCount++;
					}
				}
				slideId = slideId.NextSibling<DocumentFormat.OpenXml.Presentation.SlideId>();
			}
			while (slideId != null);
		}
		return visibleSlideCount;
	}

	/// <summary>
	/// Returns the slide part whose 1-based position among visible slides equals
	/// pLoadOptions-&gt;nPageNumber, or null. For example, with slides shown, hidden and shown,
	/// page 2 returns the third slide. Page 0, a negative page, or a page beyond the count gives
	/// null. Visibility follows the same rule as CountVisibleSlides, so the two methods agree on
	/// numbering.
	/// </summary>
	internal static unsafe DocumentFormat.OpenXml.Packaging.SlidePart GetVisibleSlidePart(PptxWindows.Pptx pPptx, PptxWindows._PPTXOPTIONS* pLoadOptions)
	{
		uint visibleSlideNumber = 0;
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
						visibleSlideNumber += 1u;
						// The counter is only raised for visible slides, so hidden slides never
						// match a page number.
						if (pLoadOptions->nPageNumber == (int)visibleSlideNumber)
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

	/// <summary>
	/// Copies native load options into the managed options object. With a null source it sets
	/// fallbacks instead: disabled, page 1 and 96 by 96 resolution. In that case page width and
	/// height keep their previous values.
	/// </summary>
	internal static unsafe void CopyPptxOptions(PptxWindows.PptxOptions DestOptions, PptxWindows._PPTXOPTIONS* pSrcOptions)
	{
		if (pSrcOptions != null)
		{
			DestOptions.bEnabled = pSrcOptions->bEnabled;
			DestOptions.dPageWidth = pSrcOptions->dPageWidth;
			DestOptions.dPageHeight = pSrcOptions->dPageHeight;
			// Signed fields are cast to unsigned here. The resolutions set here feed every
			// EMU-to-pixel conversion below.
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

	/// <summary>
	/// Converts a presentation shape's transform from EMUs to pixels. It uses 914400 EMUs per inch
	/// and the Y resolution for top and height, the X resolution for left and width. For example,
	/// an offset of 457200 EMUs at 96 dpi gives 48 pixels. Transform2D, Offset and Extents must be
	/// present.
	/// </summary>
	internal static unsafe void GetShapeDimensions(PptxWindows.Pptx Pptx, PptxWindows._PPTXRECT2* rcDimensions, DocumentFormat.OpenXml.Presentation.ShapeProperties SpProperties)
	{
		long offsetY = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.Y));
		rcDimensions->dTop = (double)((int)Pptx.Options.uYResolution) * (double)offsetY / 914400.0;
		long offsetX = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.X));
		rcDimensions->dLeft = (double)((int)Pptx.Options.uXResolution) * (double)offsetX / 914400.0;
		long extentCx = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cx));
		rcDimensions->dWidth = (double)((int)Pptx.Options.uXResolution) * (double)extentCx / 914400.0;
		long extentCy = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cy));
		rcDimensions->dHeight = (double)((int)Pptx.Options.uYResolution) * (double)extentCy / 914400.0;
	}

	/// <summary>
	/// Does the same EMU-to-pixel conversion as the overload above, for drawing-namespace shape
	/// properties found in drawing groups.
	/// </summary>
	internal static unsafe void GetShapeDimensions(PptxWindows.Pptx Pptx, PptxWindows._PPTXRECT2* rcDimensions, DocumentFormat.OpenXml.Office.Drawing.ShapeProperties SpProperties)
	{
		long offsetY = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.Y));
		rcDimensions->dTop = (double)((int)Pptx.Options.uYResolution) * (double)offsetY / 914400.0;
		long offsetX = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Offset.X));
		rcDimensions->dLeft = (double)((int)Pptx.Options.uXResolution) * (double)offsetX / 914400.0;
		long extentCx = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cx));
		rcDimensions->dWidth = (double)((int)Pptx.Options.uXResolution) * (double)extentCx / 914400.0;
		long extentCy = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(SpProperties.Transform2D.Extents.Cy));
		rcDimensions->dHeight = (double)((int)Pptx.Options.uYResolution) * (double)extentCy / 914400.0;
	}

	/// <summary>
	/// Maps a rectangle from a group's child coordinate space into the group's frame, scaling by
	/// the frame-to-child size ratio. For example, with child top 0 and height 200, and frame top
	/// 50 and height 100, a top of 100 becomes (100-0)/200*100+50 = 100. The child width and height
	/// must be nonzero.
	/// </summary>
	internal static unsafe void MapToGroupCoordinates(PptxWindows._PPTXRECT2* rcDimensions, PptxWindows.PptxManagedRect GrpSpDimensions, PptxWindows.PptxManagedRect GrpSpChDimensions)
	{
		rcDimensions->dTop = (rcDimensions->dTop - GrpSpChDimensions.Top) / GrpSpChDimensions.Height * GrpSpDimensions.Height + GrpSpDimensions.Top;
		rcDimensions->dLeft = (rcDimensions->dLeft - GrpSpChDimensions.Left) / GrpSpChDimensions.Width * GrpSpDimensions.Width + GrpSpDimensions.Left;
		rcDimensions->dWidth = rcDimensions->dWidth / GrpSpChDimensions.Width * GrpSpDimensions.Width;
		rcDimensions->dHeight = rcDimensions->dHeight / GrpSpChDimensions.Height * GrpSpDimensions.Height;
	}

	/// <summary>
	/// Fills the group's frame rectangle and child coordinate rectangle, both in pixels, which is
	/// the pair MapToGroupCoordinates consumes. It returns 1 when filled. It returns 0 for
	/// non-group elements, for skipped layout cases, or when the child offset or extents are
	/// missing, and in those cases the rectangles are left untouched.
	/// </summary>
	internal static int GetGroupDimensions(PptxWindows.Pptx Pptx, DocumentFormat.OpenXml.OpenXmlElement Element, PptxWindows.PptxManagedRect GrpSpDimensions, PptxWindows.PptxManagedRect GrpSpChDimensions, int bIsLayout)
	{
		if (Element is DocumentFormat.OpenXml.Presentation.GroupShape)
		{
			// When bIsLayout is set, presentation groups are read only while the current part is a
			// layout or master.
			if (bIsLayout == 0 || Pptx.CurrentPart == PptxWindows._PPTXCURRENTPART.PPTX_PART_LAYOUT || Pptx.CurrentPart == PptxWindows._PPTXCURRENTPART.PPTX_PART_MASTER)
			{
				DocumentFormat.OpenXml.Presentation.GroupShapeProperties grpSpPr = Element.GetFirstChild<DocumentFormat.OpenXml.Presentation.GroupShapeProperties>();
				if (grpSpPr.TransformGroup.ChildOffset != null && grpSpPr.TransformGroup.ChildExtents != null)
				{
					long offsetY = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Offset.Y));
					GrpSpDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)offsetY / 914400.0;
					long offsetX = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Offset.X));
					GrpSpDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)offsetX / 914400.0;
					long extentCx = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Extents.Cx));
					GrpSpDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)extentCx / 914400.0;
					long extentCy = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Extents.Cy));
					GrpSpDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)extentCy / 914400.0;
					// Child offset and extents are read through raw attributes. Their strings are
					// parsed with Convert.ToInt64, then scaled like the frame values.
					DocumentFormat.OpenXml.OpenXmlAttribute yAttribute = grpSpPr.TransformGroup.ChildOffset.GetAttribute("y", "");
					long childOffsetY = (long)System.Convert.ToDouble(System.Convert.ToInt64(yAttribute.Value));
					GrpSpChDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)childOffsetY / 914400.0;
					DocumentFormat.OpenXml.OpenXmlAttribute xAttribute = grpSpPr.TransformGroup.ChildOffset.GetAttribute("x", "");
					long childOffsetX = (long)System.Convert.ToDouble(System.Convert.ToInt64(xAttribute.Value));
					GrpSpChDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)childOffsetX / 914400.0;
					DocumentFormat.OpenXml.OpenXmlAttribute cxAttribute = grpSpPr.TransformGroup.ChildExtents.GetAttribute("cx", "");
					long childExtentCx = (long)System.Convert.ToDouble(System.Convert.ToInt64(cxAttribute.Value));
					GrpSpChDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)childExtentCx / 914400.0;
					DocumentFormat.OpenXml.OpenXmlAttribute cyAttribute = grpSpPr.TransformGroup.ChildExtents.GetAttribute("cy", "");
					long childExtentCy = (long)System.Convert.ToDouble(System.Convert.ToInt64(cyAttribute.Value));
					GrpSpChDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)childExtentCy / 914400.0;
					return 1;
				}
			}
		}
		else if (Element is DocumentFormat.OpenXml.Office.Drawing.GroupShape && bIsLayout == 0)
		{
			DocumentFormat.OpenXml.Office.Drawing.GroupShapeProperties grpSpPr = Element.GetFirstChild<DocumentFormat.OpenXml.Office.Drawing.GroupShapeProperties>();
			if (grpSpPr.TransformGroup.ChildOffset != null && grpSpPr.TransformGroup.ChildExtents != null)
			{
				long offsetY = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Offset.Y));
				GrpSpDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)offsetY / 914400.0;
				long offsetX = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Offset.X));
				GrpSpDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)offsetX / 914400.0;
				long extentCx = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Extents.Cx));
				GrpSpDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)extentCx / 914400.0;
				long extentCy = (long)System.Convert.ToDouble(DocumentFormat.OpenXml.Int64Value.ToInt64(grpSpPr.TransformGroup.Extents.Cy));
				GrpSpDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)extentCy / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute yAttribute = grpSpPr.TransformGroup.ChildOffset.GetAttribute("y", "");
				long childOffsetY = (long)System.Convert.ToDouble(System.Convert.ToInt64(yAttribute.Value));
				GrpSpChDimensions.Top = (double)((int)Pptx.Options.uYResolution) * (double)childOffsetY / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute xAttribute = grpSpPr.TransformGroup.ChildOffset.GetAttribute("x", "");
				long childOffsetX = (long)System.Convert.ToDouble(System.Convert.ToInt64(xAttribute.Value));
				GrpSpChDimensions.Left = (double)((int)Pptx.Options.uXResolution) * (double)childOffsetX / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute cxAttribute = grpSpPr.TransformGroup.ChildExtents.GetAttribute("cx", "");
				long childExtentCx = (long)System.Convert.ToDouble(System.Convert.ToInt64(cxAttribute.Value));
				GrpSpChDimensions.Width = (double)((int)Pptx.Options.uXResolution) * (double)childExtentCx / 914400.0;
				DocumentFormat.OpenXml.OpenXmlAttribute cyAttribute = grpSpPr.TransformGroup.ChildExtents.GetAttribute("cy", "");
				long childExtentCy = (long)System.Convert.ToDouble(System.Convert.ToInt64(cyAttribute.Value));
				GrpSpChDimensions.Height = (double)((int)Pptx.Options.uYResolution) * (double)childExtentCy / 914400.0;
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Returns the package part that matches Pptx.CurrentPart: the slide, the slide's layout, the
	/// master or the SmartArt part. Any other value falls back to the slide part.
	/// </summary>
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

	/// <summary>
	/// Turns a percentage string into a fraction. "50%" is parsed with en-US rules and divided by
	/// 100, giving 0.5. A bare integer is read in thousandths of a percent, so "50000" also gives
	/// 0.5. Null gives 0.
	/// </summary>
	internal static double ParsePercentage(string stringValue)
	{
		double result = 0.0;
		if (stringValue != null)
		{
			if (stringValue.EndsWith("%"))
			{
				System.Globalization.CultureInfo provider = new System.Globalization.CultureInfo("en-US");
				char[] anyOf = "%".ToCharArray();
				// Splitting on '%' with empty entries removed keeps only the number. The quotient
				// passes through float, so it carries float precision.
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
