/*
 * Gathers static helpers for a loading planner: binding-source edit reset, name numbering, fixed
 * lookup tables of task types and their features, a remote-desktop check, and saving rendered 3D
 * loading images to disk. The two tables are built lazily on first request and then shared. The
 * image methods share the static Pack3DImagesDir. The two task-level savers call
 * PrepareImageDirectory first, which deletes earlier PNGs in that folder, and then render every
 * unit, writing the resulting file paths back onto the units and their load blocks.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using LoadMaster.BusinessObject;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Imaging;
using LoadMaster.Graphic;
using Csla;
using Csla.Rules;

using Telerik.WinControls.UI;
using LoadMaster.Properties;
using LoadMaster.Win;

using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading;

namespace LoadMaster.Imaging
{
	static class LoadingImageHelper
	{
		[DllImport("user32.dll", EntryPoint = "GetSystemMetrics")]
		private static extern int GetSystemMetrics(int nIndex);


		public static void ResetBindingSource(BindingSource theBindingSource, bool IsEdit, bool IsRefresh)
		{
			// Current is read before DataSource is cleared, so the edit can still be ended or
			// cancelled on the detached item.
			IEditableObject aEditableObject = theBindingSource.Current as IEditableObject;
			if (IsRefresh)
			{
				theBindingSource.DataSource = null;
			}
			if (aEditableObject != null)
			{
				if (IsEdit)
				{
					aEditableObject.EndEdit();
				}
				else
				{
					aEditableObject.CancelEdit();
				}
			}
		}


		public static string SanitizeFileName(string path)
		{
			// Turns written escape pairs into real control characters, so the two characters
			// backslash and n become one newline, in the order listed.
			return path.Replace("\\b", "\b").Replace("\\n", "\n").Replace("\\f", "\f")
									.Replace("\\v", "\v").Replace("\\t", "\t").Replace("\\a", "\a")
									.Replace("\\r", "\r");
		}

		/// <summary>
		/// Returns name plus one more than the largest numeric suffix among names that start with
		/// it. For example, with name "Box" and items "Box1", "Box3" and "Boxer", the result is
		/// "Box4", because "er" does not parse. With no match the result is "Box1", since maxNo
		/// starts at 1.
		/// </summary>
		internal static string GetNextGoodsTypeName(GoodsTypeList obj, string name)
		{
			int maxNo = 1;
			foreach (GoodsType item in obj)
			{
				if (item.Name.IndexOf(name) == 0)
				{
					string number = item.Name.Substring(name.Length);
					int current;
					if (int.TryParse(number, out current))
					{
						maxNo = Math.Max(maxNo, current + 1);
					}
				}
			}
			return name + maxNo.ToString();
		}

		internal static void CheckPackingGoods(PackingGoodsList pgl, GoodsTypeList gtl)
		{
			foreach (PackingGoods pg in pgl)
			{
			}

		}

		/// <summary>
		/// Built on first use by LoadTaskMethodsConfig and shared afterwards; there is no locking
		/// around the null check.
		/// </summary>
		private static Dictionary<string, List<TaskType>> taskMethods;
		internal static Dictionary<string, List<TaskType>> GetTaskTypeGroups()
		{
			if (taskMethods == null)
				LoadTaskMethodsConfig();

			return taskMethods;
		}

		private static void LoadTaskMethodsConfig()
		{
			// Maps each product group, keyed by a resource string, to the loading task types it
			// offers; the keys depend on the current resource values.
			taskMethods = new Dictionary<string, List<TaskType>> 
            {
                { LoadMasterResource.PARTITION, new List<TaskType>{TaskType.MaxLoading}},
                { LoadMasterResource.ALLMETHOD, new List<TaskType>{TaskType.OrderLoading}},
                { LoadMasterResource.COMMONLY_USED,new List<TaskType>{TaskType.OrderLoading,TaskType.MaxLoading}},
                { LoadMasterResource.BASIC,new List<TaskType>{TaskType.OrderLoading, TaskType.MaxLoading, TaskType.PalletLoading, TaskType.TwoStepLoading}},
                { LoadMasterResource.HIGHT, new List<TaskType> {TaskType.OrderLoading, TaskType.MaxLoading, TaskType.PalletLoading, TaskType.TwoStepLoading, TaskType.SuperTwoStepLoading, TaskType.TwoIndependenceStageLoading, TaskType.PlatformLoading} },
                { LoadMasterResource.GENERAL,new List<TaskType>{TaskType.OrderLoading, TaskType.MaxLoading, TaskType.PalletLoading, TaskType.TwoStepLoading, TaskType.SuperTwoStepLoading, TaskType.TwoIndependenceStageLoading, TaskType.PlatformLoading}},
                { LoadMasterResource.FLATCARLOAD,new List<TaskType>{TaskType.OrderLoading, TaskType.MaxLoading, TaskType.PlatformLoading}},
                { LoadMasterResource.RUWAPACKING,new List<TaskType>{TaskType.OrderLoading,TaskType.MaxLoading}},
                { LoadMasterResource.RUWAPACKINGPLATFORM,new List<TaskType>{TaskType.OrderLoading,TaskType.MaxLoading,TaskType.PalletLoading,TaskType.TwoStepLoading,TaskType.TwoIndependenceStageLoading,TaskType.PlatformLoading}}

            };
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException if name is not one of the group keys.
		/// </summary>
		internal static bool IsTaskTypeAllowed(string name, TaskType ttype)
		{
			if (GetTaskTypeGroups()[name].Contains(ttype))
				return true;
			else
				return false;
		}

		public static bool IsRemoteSession()
		{
			// A nonzero result for this metric index is read as running in a remote desktop
			// session.
			return GetSystemMetrics(0x1000) != 0;
		}

		/// <summary>
		/// Same lazy pattern as taskMethods: maps each task type to the loading features that apply
		/// to it.
		/// </summary>
		private static Dictionary<TaskType, List<LDFeather>> LDFeatherMethods;
		internal static Dictionary<TaskType, List<LDFeather>> GetTaskFeatureMap()
		{
			if (LDFeatherMethods == null)
				LoadLDFeatherMethodsConfig();

			return LDFeatherMethods;
		}

		private static void LoadLDFeatherMethodsConfig()
		{
			LDFeatherMethods = new Dictionary<TaskType, List<LDFeather>>
            {
                { TaskType.OrderLoading, new List<LDFeather>{LDFeather.PackOrder, LDFeather.Suite, LDFeather.Priority, LDFeather.Pallet_Group}},
                { TaskType.MaxLoading, new List<LDFeather>{LDFeather.QuantityIgnor,LDFeather.Suite}},
                { TaskType.PalletLoading,new List<LDFeather>{LDFeather.PackOrder, LDFeather.Pallet_Group,LDFeather.Priority}},
                { TaskType.TwoStepLoading,new List<LDFeather>{LDFeather.Pallet_Group,}},
                { TaskType.SuperTwoStepLoading,new List<LDFeather>{LDFeather.Pallet_Group,LDFeather.PrePonit_Upcase,LDFeather.Suite}},
                { TaskType.PlatformLoading, new List<LDFeather> {LDFeather.PackOrder, LDFeather.Priority} },
                { TaskType.TwoIndependenceStageLoading,new List<LDFeather>{LDFeather.Pallet_Group,LDFeather.PrePonit_Upcase,LDFeather.PackOrder,LDFeather.Suite}},
                { TaskType.AutoPartitionLoading, new List<LDFeather>{LDFeather.PrePonit_Upcase,LDFeather.PalletPartition}}

            };
		}


		internal static void ApplyPackingGoodsToTask(LoadingTask curTask, PackingGoods curPG)
		{
		}

		#region 装车图片缓存
		//装车图片缓存函数回调定义
		public delegate Image DrawUnitImageDelegate(PackedUnit aUnit, Int32 length, Int32 width);
		public delegate List<Image> DrawStepImagesDelegate(PackedUnit aUnit, Int32 length, Int32 width);
		
		//装车图片缓存的目录
		public static string Pack3DImagesDir;

		//装车图片的函数实现
		private static byte[] ImageToByte(Image img, ImageFormat f)
		{
			// The stream is closed in the finally block whether Save succeeds or throws.
			System.IO.MemoryStream ms = null;
			try
			{
				ms = new System.IO.MemoryStream();
				img.Save(ms, f);
				return ms.ToArray();
			}
			catch (ArgumentNullException ex)
			{
				throw ex;
			}
			finally
			{
				ms.Close();
			}
		}

		/// <summary>
		/// 准备装车图片目录并清理旧图片
		/// </summary>
		public static void PrepareImageDirectory()
		{
			// Uses a PackImages subfolder of the per-user data path when that path exists;
			// otherwise it falls back to temp\pack_images under the startup folder, creating it if
			// needed.
			if (System.IO.Directory.Exists(Application.LocalUserAppDataPath))
			{
				Pack3DImagesDir = System.IO.Path.Combine(Application.LocalUserAppDataPath, "PackImages");

			}
			else
			{
				//创建一个目录
				if (!System.IO.Directory.Exists(Application.StartupPath + "\\temp\\pack_images"))
				{
					System.IO.Directory.CreateDirectory(Application.StartupPath + "\\temp\\pack_images");
				}
				Pack3DImagesDir = Application.StartupPath + "\\temp\\pack_images";
			}

			if (!System.IO.Directory.Exists(Pack3DImagesDir))
			{
				System.IO.Directory.CreateDirectory(Pack3DImagesDir);
			}

			// Only PNG files are removed, so any path stored from an earlier run points to a
			// deleted file after this.
			foreach (string fileName in System.IO.Directory.GetFiles(Pack3DImagesDir, "*.png"))
			{
				System.IO.File.Delete(fileName);
			}
		}
		//创建装车图片
		internal static void SaveAllPackedUnitImages(LoadingTask aTask, Int32 length, Int32 width)
		{
			PrepareImageDirectory();
			// Merged interim units are rendered before the final packed units; both share the
			// cleared folder.
			foreach (PackedUnit aUnit in aTask.MergedInterimPackedUnits)
			{
				SavePackedUnitImages(aUnit, length, width);
			}
			foreach (PackedUnit aUnit in aTask.PackedUnits)
			{
				SavePackedUnitImages(aUnit, length, width);
			}
		}
		//创建断面图和步骤图
		internal static void SavePackedUnitImages(PackedUnit aUnit, Int32 length, Int32 width)
		{

			Image aImg = OpenglDrawImage.DrawSingleBig3DImage(aUnit, 768, 512);

			// A GUID name keeps each unit's overview image unique within the shared folder.
			String fileName = Guid.NewGuid().ToString() + ".png";

			aImg.Save(System.IO.Path.Combine(Pack3DImagesDir, fileName), System.Drawing.Imaging.ImageFormat.Png);
			//写进映射文件中
			aUnit.GlobalImage = Convert.ToString(System.IO.Path.Combine(Pack3DImagesDir, fileName));

			List<Image> vImgAry = OpenglDrawImage.DrawStep3DImagesWithControl(aUnit, length, width, true);
			for (int i = 0; i < vImgAry.Count; i++)
			{
				// Step files are named from the unit ID and the block number, for example
				// "7-3.png". The path is not stored on the block, so this name is the only link.
				// The image list is indexed in step with LoadBlocks.
				String stepFilename = String.Format(Thread.CurrentThread.CurrentUICulture.NumberFormat, "{0}-{1}.png", aUnit.ID, aUnit.LoadBlocks[i].BlockNo);
				String fullStepFilename = System.IO.Path.Combine(Pack3DImagesDir, stepFilename);
				vImgAry[i].Save(fullStepFilename, System.Drawing.Imaging.ImageFormat.Png);
			}
		}
		internal static void SaveUnitAndStepImages(PackedUnit aUnit)
		{
			#region GlobalImages
			// Sets the folder the same way PrepareImageDirectory does, but without deleting files,
			// so single units can be saved without clearing others.
			if (Pack3DImagesDir == null)
			{
				if (System.IO.Directory.Exists(Application.LocalUserAppDataPath))
				{
					Pack3DImagesDir = System.IO.Path.Combine(Application.LocalUserAppDataPath, "PackImages");

				}
				else
				{
					//创建一个目录
					if (!System.IO.Directory.Exists(Application.StartupPath + "\\temp\\pack_images"))
					{
						System.IO.Directory.CreateDirectory(Application.StartupPath + "\\temp\\pack_images");
					}
					Pack3DImagesDir = Application.StartupPath + "\\temp\\pack_images";
				}
			}
			Image aImg = OpenglDrawImage.DrawSingleBig3DImage(aUnit, 768, 512);

			String fileName = Guid.NewGuid().ToString() + ".png";

			aImg.Save(System.IO.Path.Combine(Pack3DImagesDir, fileName), System.Drawing.Imaging.ImageFormat.Png);
			//写进映射文件中
			aUnit.GlobalImage = @"file:///" + System.IO.Path.Combine(Pack3DImagesDir, fileName);
			#endregion

			#region StepImages
			List<Image> vImgAry = OpenglDrawImage.DrawStep3DImages(aUnit, 1024, 386, false);
			// Loops over the block count and reads vImgAry at the same index, so the renderer must
			// return at least one image per block.
			for (int i = 0; i < aUnit.LoadBlocks.Count; i++)
			{
				string stepFileName = Guid.NewGuid().ToString() + ".png";
				vImgAry[i].Save(System.IO.Path.Combine(Pack3DImagesDir, stepFileName), System.Drawing.Imaging.ImageFormat.Png);
				// Each block records its own step image path, so the images do not depend on file
				// naming.
				aUnit.LoadBlocks[i].StepImage = @"file:///" + System.IO.Path.Combine(Pack3DImagesDir, stepFileName);
			}
			#endregion
		}
		//创建装车图片
		public static void SaveLoadingTaskImages(LoadingTask aTask)
		{
			// Clears the folder first, then renders the packed units and then the interim units;
			// the merged interim list used by SaveAllPackedUnitImages is not used here.
			PrepareImageDirectory();
			foreach (PackedUnit aUnit in aTask.PackedUnits)
			{
				SaveUnitAndStepImages(aUnit);
			}
			foreach (PackedUnit aUnit in aTask.InterimPackedUnits)
			{
				SaveUnitAndStepImages(aUnit);
			}
		}
		/// <summary>
		/// Blanks the stored paths on the unit and on each block, for example after their files
		/// have been deleted by PrepareImageDirectory.
		/// </summary>
		internal static void ClearImagePaths(PackedUnit aUnit)
		{
			aUnit.GlobalImage = "";
			foreach (var lb in aUnit.LoadBlocks)
			{
				lb.StepImage = "";
			}
		}

		#endregion
	}
}
