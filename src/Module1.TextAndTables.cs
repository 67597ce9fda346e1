using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using PptxWindows;

internal partial class Module1
{
	internal static void CopyParagraphProperties(MyParagraphProperties MyPfProp, TextParagraphPropertiesType SrcPfProp)
	{
		if (SrcPfProp != null)
		{
			if (SrcPfProp.Alignment != null)
			{
				MyPfProp.ParagProp.Alignment = SrcPfProp.Alignment;
			}
			if (SrcPfProp.DefaultTabSize != null)
			{
				MyPfProp.ParagProp.DefaultTabSize = (Int32Value)SrcPfProp.DefaultTabSize.Clone();
			}
			if (SrcPfProp.EastAsianLineBreak != null)
			{
				MyPfProp.ParagProp.EastAsianLineBreak = (BooleanValue)SrcPfProp.EastAsianLineBreak.Clone();
			}
			if (SrcPfProp.FontAlignment != null)
			{
				MyPfProp.ParagProp.FontAlignment = SrcPfProp.FontAlignment;
			}
			if (SrcPfProp.Height != null)
			{
				MyPfProp.ParagProp.Height = (BooleanValue)SrcPfProp.Height.Clone();
			}
			if (SrcPfProp.Indent != null)
			{
				MyPfProp.ParagProp.Indent = (Int32Value)SrcPfProp.Indent.Clone();
			}
			if (SrcPfProp.LatinLineBreak != null)
			{
				MyPfProp.ParagProp.LatinLineBreak = (BooleanValue)SrcPfProp.LatinLineBreak.Clone();
			}
			if (SrcPfProp.LeftMargin != null)
			{
				MyPfProp.ParagProp.LeftMargin = (Int32Value)SrcPfProp.LeftMargin.Clone();
			}
			if (SrcPfProp.Level != null)
			{
				MyPfProp.ParagProp.Level = (Int32Value)SrcPfProp.Level.Clone();
			}
			if (SrcPfProp.LineSpacing != null)
			{
				MyPfProp.ParagProp.LineSpacing = (LineSpacing)SrcPfProp.LineSpacing.Clone();
			}
			if (SrcPfProp.RightMargin != null)
			{
				MyPfProp.ParagProp.RightMargin = (Int32Value)SrcPfProp.RightMargin.Clone();
			}
			if (SrcPfProp.RightToLeft != null)
			{
				MyPfProp.ParagProp.RightToLeft = (BooleanValue)SrcPfProp.RightToLeft.Clone();
			}
			if (SrcPfProp.SpaceAfter != null)
			{
				MyPfProp.ParagProp.SpaceAfter = (SpaceAfter)SrcPfProp.SpaceAfter.Clone();
			}
			if (SrcPfProp.SpaceBefore != null)
			{
				MyPfProp.ParagProp.SpaceBefore = (SpaceBefore)SrcPfProp.SpaceBefore.Clone();
			}
			NoBullet firstChild = SrcPfProp.GetFirstChild<NoBullet>();
			CharacterBullet firstChild2 = SrcPfProp.GetFirstChild<CharacterBullet>();
			BulletFont firstChild3 = SrcPfProp.GetFirstChild<BulletFont>();
			BulletFontText firstChild4 = SrcPfProp.GetFirstChild<BulletFontText>();
			BulletColor firstChild5 = SrcPfProp.GetFirstChild<BulletColor>();
			BulletColorText firstChild6 = SrcPfProp.GetFirstChild<BulletColorText>();
			BulletSizePoints firstChild7 = SrcPfProp.GetFirstChild<BulletSizePoints>();
			BulletSizePercentage firstChild8 = SrcPfProp.GetFirstChild<BulletSizePercentage>();
			AutoNumberedBullet firstChild9 = SrcPfProp.GetFirstChild<AutoNumberedBullet>();
			PictureBullet firstChild10 = SrcPfProp.GetFirstChild<PictureBullet>();
			if (firstChild != null)
			{
				MyPfProp.NoBullet = firstChild;
			}
			if (firstChild2 != null)
			{
				MyPfProp.CharacterBullet = firstChild2;
			}
			if (firstChild3 != null)
			{
				MyPfProp.BulletFont = firstChild3;
			}
			if (firstChild4 != null)
			{
				MyPfProp.BulletFontText = firstChild4;
			}
			if (firstChild5 != null)
			{
				MyPfProp.BulletColor = firstChild5;
			}
			if (firstChild6 != null)
			{
				MyPfProp.BulletColorText = firstChild6;
			}
			if (firstChild7 != null)
			{
				MyPfProp.BulletSizePoints = firstChild7;
			}
			if (firstChild8 != null)
			{
				MyPfProp.BulletSizePercentage = firstChild8;
			}
			if (firstChild9 != null)
			{
				MyPfProp.BulletAutoNum = firstChild9;
			}
			if (firstChild10 != null)
			{
				MyPfProp.PictureBullet = firstChild10;
			}
			if (MyPfProp.NoBullet != null && firstChild == null && (firstChild2 != null || firstChild3 != null || firstChild4 != null || firstChild5 != null || firstChild6 != null || firstChild9 != null || firstChild10 != null))
			{
				MyPfProp.NoBullet = firstChild;
			}
		}
	}

	internal unsafe static void GetRunProperties(Pptx Pptx, TextCharacterPropertiesType RunProp, _MYRUNPROPERTIES* pMyRunProp)
	{
		pMyRunProp->lf.lfCharSet = 1;
		pMyRunProp->pen.lopnStyle = 0;
		pMyRunProp->pen.lopnWidthX = 1;
		if (RunProp.FontSize != null)
		{
			double num = Convert.ToDouble(RunProp.FontSize.InnerText);
			double num2 = (double)Pptx.Options.uYResolution * (num / 100.0) / 72.0;
			pMyRunProp->dSize = num2;
			pMyRunProp->lf.lfHeight = -(int)(num2 + 0.5);
		}
		if (RunProp.Bold != null && (bool)RunProp.Bold)
		{
			pMyRunProp->lf.lfWeight = 700;
		}
		if (RunProp.Underline != null && (TextUnderlineValues)RunProp.Underline != TextUnderlineValues.None)
		{
			pMyRunProp->lf.lfUnderline = 1;
		}
		if (RunProp.Italic != null && (bool)RunProp.Italic)
		{
			pMyRunProp->lf.lfItalic = 1;
		}
		if (RunProp.Strike != null && (TextStrikeValues)RunProp.Strike != TextStrikeValues.NoStrike)
		{
			pMyRunProp->lf.lfStrikeOut = 1;
		}
		if (RunProp.Outline != null)
		{
			GetRunOutlinePen(Pptx, RunProp.Outline, &pMyRunProp->pen);
		}
		if (RunProp.Capital != null)
		{
			if (RunProp.Capital.InnerText != null && RunProp.Capital.InnerText.Equals("all"))
			{
				pMyRunProp->nCaps = 1;
			}
			else if (RunProp.Capital.InnerText != null && RunProp.Capital.InnerText.Equals("small"))
			{
				pMyRunProp->nCaps = 2;
			}
		}
		if (RunProp.Spacing != null)
		{
			pMyRunProp->nSpacing = (int)RunProp.Spacing;
		}
		OpenXmlElement openXmlElement = RunProp.GetFirstChild<OpenXmlElement>();
		for (int i = 0; i < RunProp.ChildElements.Count; i++)
		{
			LatinFont latinFont;
			if (openXmlElement is LatinFont)
			{
				ThemePart themePart = Pptx.PptxDoc.PresentationPart.ThemePart;
				SlideMasterPart pptxSlideMasterPart = Pptx.MyPptxSlide.PptxSlideMasterPart;
				if (pptxSlideMasterPart != null && pptxSlideMasterPart.ThemePart != null)
				{
					themePart = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
				}
				if (((LatinFont)openXmlElement).Typeface.Value == "+mj-lt")
				{
					latinFont = themePart.Theme.ThemeElements.FontScheme.MajorFont.LatinFont;
				}
				else if (((LatinFont)openXmlElement).Typeface.Value == "+mn-lt")
				{
					latinFont = themePart.Theme.ThemeElements.FontScheme.MinorFont.LatinFont;
				}
				else
				{
					latinFont = (LatinFont)openXmlElement;
				}
				int num3 = latinFont.Typeface.Value.Length;
				string value = latinFont.Typeface.Value;
				if (num3 > 31)
				{
					num3 = 31;
				}
				int j;
				for (j = 0; j < num3; j++)
				{
					pMyRunProp->lf.lfFaceName[j] = value[j];
				}
				pMyRunProp->lf.lfFaceName[j] = '\0';
			}
			else if (openXmlElement is SolidFill)
			{
				GetSolidFillBrush(Pptx, openXmlElement as SolidFill, null, &pMyRunProp->brush);
			}
			else if (openXmlElement is GradientFill)
			{
				GetGradientBrush(Pptx, openXmlElement as GradientFill, null, &pMyRunProp->brush);
			}
			else if (openXmlElement is Highlight)
			{
				Highlight highlight = (Highlight)openXmlElement;
				pMyRunProp->highlightColor = GetColorTypeAlphaValue(Pptx, highlight);
				pMyRunProp->bHighlight = 1;
			}
			else if (openXmlElement is SymbolFont)
			{
				SymbolFont symbolFont = (SymbolFont)openXmlElement;
				int num4 = symbolFont.Typeface.Value.Length;
				string value2 = symbolFont.Typeface.Value;
				if (num4 > 31)
				{
					num4 = 31;
				}
				int j;
				for (j = 0; j < num4; j++)
				{
					pMyRunProp->symbolFace[j] = value2[j];
				}
				pMyRunProp->symbolFace[j] = '\0';
			}
			ThemePart themePart2 = Pptx.PptxDoc.PresentationPart.ThemePart;
			SlideMasterPart pptxSlideMasterPart2 = Pptx.MyPptxSlide.PptxSlideMasterPart;
			if (pptxSlideMasterPart2 != null && pptxSlideMasterPart2.ThemePart != null)
			{
				themePart2 = Pptx.MyPptxSlide.PptxSlideMasterPart.ThemePart;
			}
			if (openXmlElement is HyperlinkOnClick && themePart2.Theme.ThemeElements.ColorScheme.Hyperlink != null)
			{
				pMyRunProp->brush.status = 0;
				pMyRunProp->brush.color = GetColor2TypeValue(Pptx, themePart2.Theme.ThemeElements.ColorScheme.Hyperlink);
				pMyRunProp->lf.lfUnderline = 1;
			}
			openXmlElement = openXmlElement.NextSibling();
		}
	}

	internal static int HasBullet(MyParagraphProperties MyParagProperties)
	{
		if (MyParagProperties != null && MyParagProperties.NoBullet == null && (MyParagProperties.CharacterBullet != null || MyParagProperties.BulletAutoNum != null || MyParagProperties.PictureBullet != null))
		{
			return 1;
		}
		return 0;
	}

	internal static int GetTableFlags(TableProperties tblPr)
	{
		int num = 0;
		if (tblPr != null)
		{
			if (tblPr.FirstRow != null)
			{
				if ((bool)tblPr.FirstRow)
				{
					num = 1;
				}
			}
			if (tblPr.BandRow != null && (bool)tblPr.BandRow)
			{
				num |= 2;
			}
			if (tblPr.LastRow != null && (bool)tblPr.LastRow)
			{
				num |= 4;
			}
			if (tblPr.FirstColumn != null && (bool)tblPr.FirstColumn)
			{
				num |= 8;
			}
			if (tblPr.BandColumn != null && (bool)tblPr.BandColumn)
			{
				num |= 0x10;
			}
			if (tblPr.LastColumn != null && (bool)tblPr.LastColumn)
			{
				num |= 0x20;
			}
		}
		return num;
	}

	internal static uint GetTableCellFlags(TableCell TblCell, int nRow, int nCol, int nTotalRows, int nTotalCols, int nTableFlags)
	{
		uint num = 1u;
		int num2 = nTableFlags & 1;
		if (num2 != 0)
		{
			if (nRow == 0)
			{
				num = 129u;
			}
		}
		if ((nTableFlags & 4) != 0 && nRow == nTotalRows - 1)
		{
			num |= 0x200u;
		}
		int num4 = nTableFlags & 8;
		if (num4 != 0 && nCol == 0)
		{
			num |= 0x40u;
		}
		if ((nTableFlags & 0x20) != 0 && nCol == nTotalCols - 1)
		{
			num |= 0x100u;
		}
		if ((nTableFlags & 0x10) != 0)
		{
			if (num4 != 0)
			{
				if ((nCol + 1) % 2 == 0)
				{
					num |= 4u;
				}
				else
				{
					num |= 0x10u;
				}
			}
			else if (nCol % 2 == 0)
			{
				num |= 4u;
			}
			else
			{
				num |= 0x10u;
			}
		}
		if ((nTableFlags & 2) != 0)
		{
			if (num2 != 0)
			{
				if ((nRow + 1) % 2 == 0)
				{
					num |= 2u;
				}
				else
				{
					num |= 8u;
				}
			}
			else if (nRow % 2 == 0)
			{
				num |= 2u;
			}
			else
			{
				num |= 8u;
			}
		}
		if (nRow == 0)
		{
			if (nCol == nTotalCols - 1)
			{
				num |= 0x400u;
			}
			if (nCol == 0)
			{
				num |= 0x800u;
			}
		}
		if (nCol == 0 && nRow == nTotalRows - 1)
		{
			num |= 0x2000u;
		}
		if (nCol == nTotalCols - 1 && nRow == nTotalRows - 1)
		{
			num |= 0x1000u;
		}
		return num;
	}

	internal unsafe static int GetElementType(OpenXmlElement Element, _PPTX_ELEMENT_TYPE* ElementType)
	{
		if (Element is DocumentFormat.OpenXml.Presentation.Shape || Element is DocumentFormat.OpenXml.Office.Drawing.Shape)
		{
			*ElementType = _PPTX_ELEMENT_TYPE.PPTX_ELEMENT_SHAPE;
			return 1;
		}
		else if (Element is DocumentFormat.OpenXml.Presentation.ConnectionShape)
		{
			*ElementType = _PPTX_ELEMENT_TYPE.PPTX_ELEMENT_CONNECTION_SHAPE;
			return 1;
		}
		return 0;
	}

	internal unsafe static void RotatePoint(double cx, double cy, float angle, L_POINTD* point)
	{
		float num = (float)Math.Sin(angle);
		float num2 = (float)Math.Cos(angle);
		double num3 = point->x - cx;
		double num4 = point->y - cy;
		float num5 = (float)(num2 * num4 + num * num3);
		point->x = (float)(num3 * num2 - num4 * num) + cx;
		point->y = num5 + cy;
	}

	internal unsafe static void InitIdentityMatrix(double* matrix)
	{
		matrix[0] = 1.0;
		matrix[1] = 0.0;
		matrix[2] = 0.0;
		matrix[3] = 0.0;
		matrix[4] = 1.0;
		matrix[5] = 0.0;
		matrix[6] = 0.0;
		matrix[7] = 0.0;
		matrix[8] = 1.0;
	}

	internal static XDocument GetXDocument(OpenXmlPart part)
	{
		XDocument xDocument = part.Annotation<XDocument>();
		if (xDocument != null)
		{
			return xDocument;
		}
		xDocument = XDocument.Load(XmlReader.Create(new StreamReader(part.GetStream())));
		part.AddAnnotation(xDocument);
		return xDocument;
	}

	internal static void CollectRunTexts(Pptx Pptx, OpenXmlPart part)
	{
		XDocument xDocument = GetXDocument(part);
		if (xDocument.Root.FirstNode as XElement != null)
		{
			for (XElement xElement = (XElement)xDocument.Root.FirstNode; xElement != null; xElement = (XElement)xElement.NextNode)
			{
				if (xElement.Name.LocalName == "cSld")
				{
					for (XElement xElement2 = (XElement)xElement.FirstNode; xElement2 != null; xElement2 = (XElement)xElement2.NextNode)
					{
						if (xElement2.Name.LocalName == "spTree")
						{
							for (XElement xElement3 = (XElement)xElement2.FirstNode; xElement3 != null; xElement3 = (XElement)xElement3.NextNode)
							{
								if (xElement3.Name.LocalName == "sp")
								{
									XElement xElement4 = (XElement)xElement3.FirstNode;
									while (xElement4 != null && xElement4.Name.LocalName != "txBody")
									{
										xElement4 = (XElement)xElement4.NextNode;
									}
									if (xElement4 == null)
									{
										continue;
									}
									for (XElement xElement5 = (XElement)xElement4.FirstNode; xElement5 != null; xElement5 = (XElement)xElement5.NextNode)
									{
										if (xElement5.Name.LocalName == "p")
										{
											for (XElement xElement6 = (XElement)xElement5.FirstNode; xElement6 != null; xElement6 = (XElement)xElement6.NextNode)
											{
												if (xElement6.Name.LocalName == "r")
												{
													Pptx.AllRunTexts.Add(xElement6.Value);
												}
											}
										}
									}
								}
							}
							break;
						}
					}
					break;
				}
			}
		}
	}
}
