/*
 * Builds PDF-ready device pictures and caches one per device subtype. GetDeviceImageInfo reads the
 * subtype from an alias device, picks a bundled bitmap and a zoom factor, and turns the bitmap
 * into a PDF image through a PNG stream made by BitmapToSource. The result is wrapped in the
 * nested PdfImage holder and stored in mSubTypeToDeviceImageInfo, so later calls with the same
 * subtype return the same object. The constructor must create both dictionaries before any lookup,
 * because GetDeviceImageInfo dereferences the subtype map without a null check.
 */
namespace FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print
{
	public class PdfImageInfos
	{
		/// <summary>
		/// Cache keyed by subtype; an entry is added once per subtype and never replaced by
		/// GetDeviceImageInfo.
		/// </summary>
		private System.Collections.Generic.Dictionary<int, FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.PdfImage> mSubTypeToDeviceImageInfo;
		private System.Collections.Generic.Dictionary<System.Guid, int> mDomainClassToFunctionBlockSizeInfo;
		/// <summary>
		/// Declares the Win32 GDI call that frees a GDI object handle, such as a bitmap handle; it
		/// returns false when the handle is not valid.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
		public static extern bool DeleteObject(System.IntPtr hObject);

		public System.Collections.Generic.Dictionary<int, FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.PdfImage> SubTypeToDeviceImageInfo
		{
			get
			{
				return mSubTypeToDeviceImageInfo;
			}
			// Replaces the whole cache; a null value makes the next GetDeviceImageInfo call throw.
			set
			{
				mSubTypeToDeviceImageInfo = value;
			}
		}
		public System.Collections.Generic.Dictionary<System.Guid, int> DomainClassToFunctionBlockSizeInfo
		{
			get
			{
				return mDomainClassToFunctionBlockSizeInfo;
			}
			// Accepts any dictionary, including null, with no copy or check.
			set
			{
				mDomainClassToFunctionBlockSizeInfo = value;
			}
		}
		public PdfImageInfos()
		{
			// Runs while both fields are still null, so neither branch of Clear does anything
			// here; the two assignments below create the empty maps.
			Clear();
			mSubTypeToDeviceImageInfo = new System.Collections.Generic.Dictionary<int, FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.PdfImage>();
			mDomainClassToFunctionBlockSizeInfo = new System.Collections.Generic.Dictionary<System.Guid, int>();
		}
		/// <summary>
		/// Empties each map and then sets its field to null, so both maps must be assigned again
		/// before the cache or the size map is used.
		/// </summary>
		private void Clear()
		{
			if (mSubTypeToDeviceImageInfo != null)
			{
				mSubTypeToDeviceImageInfo.Clear();
				mSubTypeToDeviceImageInfo=null;
			}
			if (mDomainClassToFunctionBlockSizeInfo != null)
			{
				mDomainClassToFunctionBlockSizeInfo.Clear();
				mDomainClassToFunctionBlockSizeInfo=null;
			}
		}
		/// <summary>
		/// Converts a GDI+ bitmap to a PNG stream so PDFsharp can load it through
		/// XImage.FromStream.
		/// </summary>
		public static System.IO.Stream BitmapToSource(System.Drawing.Bitmap bitmap)
		{
			// The caller owns this stream; nothing here disposes it.
			var source = new System.IO.MemoryStream();
			bitmap.Save(source, System.Drawing.Imaging.ImageFormat.Png);
			// Saving leaves the position at the end of the PNG data; rewinding to 0 lets a reader
			// load the image from its first byte.
			source.Position = 0;
			return source;
		}
		public FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.PdfImage GetDeviceImageInfo(Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevice aliasDevice, Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling.AliasDevicePrototypeDirectory directory)
		{
			FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.PdfImage deviceInfo=null;
			PdfSharp.Drawing.XImage image=null;
			// Default zoom for subtypes whose case leaves the value unchanged, and for unknown
			// subtypes.
			double zoomScale=0.2;
			int subType=aliasDevice.Type.SubType;
			// Looked up on every call but stored only when the subtype is first seen, so later
			// devices with the same subtype get the name of the first device.
			string deviceType=directory.GetTemplateItemName(aliasDevice.Type);
			if (!mSubTypeToDeviceImageInfo.TryGetValue(subType, out deviceInfo))
			{
				switch (subType)
				{
					case 190:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EL1904));
						break;
					case 290:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EL2904));
						break;
					case 524478:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EP1908));
						zoomScale = 0.35;
						break;
					case 1050494:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EL1918));
						zoomScale = 0.13;
						break;
					case 2911:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EL2911));
						zoomScale = 0.14;
						break;
					case 526245:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EP1957));
						zoomScale = 0.11;
						break;
					case 65731:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EK1914));
						zoomScale = 0.23;
						break;
					case 66326:
					case 66327:
					case 131862:
					case 131863:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_AX5805));
						// Sets the same value as the default of 0.2. The group therefore uses 0.2
						// whether or not this line is present.
						zoomScale = 0.2;
						break;
					case 65648:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_AX8000));
						zoomScale = 0.09;
						break;
					case 1960:
					case 526248:
					case 16779176:
					case 17303464:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EK1960));
						zoomScale = 0.12;
						break;
					case 1914:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EJ1914));
						zoomScale = 0.26;
						break;
					case 1918:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EJ1918));
						zoomScale = 0.12;
						break;
					case 2914:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EJ2914));
						zoomScale = 0.26;
						break;
					case 2918:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EJ2918));
						zoomScale = 0.12;
						break;
					case 1957:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_EJ1957));
						zoomScale = 0.12;
						break;
					case 19:
					case 1904:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_KL1904));
						break;
					case 29:
					case 2904:
						image = PdfSharp.Drawing.XImage.FromStream(FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.BitmapToSource(Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.Device_KL2904));
						break;
					default:
						// An unknown subtype keeps image null and zoom 0.2. That null-image entry
						// is still cached, so callers must handle a null DeviceImage.
						break;
				}
				deviceInfo = new FenteFen.SALDesigner.SafetyApplicationLanguage.DslPackage.Print.PdfImageInfos.PdfImage(image, zoomScale, deviceType);
				// Add cannot hit a duplicate key here because TryGetValue has just failed for this
				// subtype.
				mSubTypeToDeviceImageInfo.Add(subType, deviceInfo);
			}
			return deviceInfo;
		}
		/// <summary>
		/// Mutable holder for the cached picture, its zoom factor and the device type name; cached
		/// instances are shared, so a change made through a setter affects every later caller for
		/// that subtype.
		/// </summary>
		public sealed class PdfImage
		{
			private PdfSharp.Drawing.XImage mDeviceImage;
			private string mDeviceType;
			private double mZoomScale;

			public PdfSharp.Drawing.XImage DeviceImage
			{
				get
				{
					return mDeviceImage;
				}
				set
				{
					mDeviceImage = value;
				}
			}
			public string DeviceType
			{
				get
				{
					return mDeviceType;
				}
				set
				{
					mDeviceType = value;
				}
			}
			public double ZoomScale
			{
				get
				{
					return mZoomScale;
				}
				set
				{
					mZoomScale = value;
				}
			}
			/// <summary>
			/// Stores the values as given; deviceImage may be null for subtypes that have no
			/// bitmap.
			/// </summary>
			public PdfImage(PdfSharp.Drawing.XImage deviceImage, double zoomScale, string deviceType)
			{
				mDeviceImage=deviceImage;
				mZoomScale=zoomScale;
				mDeviceType=deviceType;
			}
		}
	}
}
