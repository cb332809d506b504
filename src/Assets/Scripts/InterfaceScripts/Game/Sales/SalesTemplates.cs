/*
 * Describes timed shop sales and the player's current sale state, all as XML. Sale is the base
 * element, and its XmlInclude list lets the serializer read and write the four group and category
 * subclasses through the base type. SalesCollection is read from a Resources text asset and holds
 * the down-time bounds and the sale pool. CurrentUserSale is the per-player file, loaded, saved
 * and deleted with the same current-plus-Old scheme as the balance file.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

namespace Survival.Interface.Game.Sales
{
	/// <summary>
	/// A Sale element can stand for any included subclass. The serializer marks the actual type
	/// with an xsi:type attribute, so the matching class is built on load.
	/// </summary>
	[XmlType("action")]
	[XmlInclude(typeof(GroupDiscountGoodSale))]
	[XmlInclude(typeof(GroupBonusGoodSale))]
	[XmlInclude(typeof(CategoryDiscountSale))]
	[XmlInclude(typeof(CategoryBonusSale))]
	public class Sale
	{
		[XmlAttribute("start_time")]
		public DateTime StartTime;

		[XmlAttribute("duration")]
		public float Duration;

		[XmlAttribute("name")]
		public string Name;

		[XmlAttribute("weight")]
		public float Weight;

        [XmlAttribute("active_now")]
        public bool ActiveNow;

		public Sale()
		{
		}
	}

	[XmlType("current_user_sales")]
	public class CurrentUserSale
	{
		[XmlElement("active_sale")]
		public Sale ActiveSale;

		[XmlAttribute("current_down_time")]
		public float CurrentDownTime;

		[XmlAttribute("current_down_time_start")]
		public DateTime CurrentDownTimeStart;

		public CurrentUserSale()
		{
		}

		/// <summary>
		/// Default state written when no readable file exists: no active sale, zero down time, and
		/// a start of DateTime.MinValue.
		/// </summary>
		private static void NewTestCollections(string path)
		{
			CurrentUserSale currentUserSale = new CurrentUserSale()
			{
				CurrentDownTime = 0f,
				CurrentDownTimeStart = DateTime.MinValue
			};
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(CurrentUserSale), new XmlRootAttribute("current_user_sales"));
			TextWriter streamWriter = new StreamWriter(path, false);
			xmlSerializer.Serialize(streamWriter, currentUserSale);
			streamWriter.Close();
		}

        public static CurrentUserSale LoadFromPersistentData(string path)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(CurrentUserSale), new XmlRootAttribute("current_user_sales"));
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }
            // When neither the current file nor currentSalesOld.xml parses, path is left on the
            // current file, so the default is written there and then read back.
            if (!LoadSaveHelper.CheckCurrentAndOld("data/currentSales", out path, xmlSerializer))
            {
                NewTestCollections(path);
            }
            XmlReader xmlReader = XmlReader.Create(path);
            CurrentUserSale deserialize = xmlSerializer.Deserialize(xmlReader) as CurrentUserSale;
            xmlReader.Close();
            return deserialize;
        }

		public static void SaveCurrentUserSales(CurrentUserSale sales)
		{
			LoadSaveHelper.SaveWithBackup<CurrentUserSale>("current_user_sales", sales, "/data/currentSales");
		}

		/// <summary>
		/// Deletes both the current file and its Old backup, so the next load starts from the
		/// default state.
		/// </summary>
		public static void DeleteCurrentSales()
		{
			FileInfo fileInfo = new FileInfo(string.Concat(Application.persistentDataPath, "/data/currentSales.xml"));
			if (fileInfo.Exists)
			{
				fileInfo.Delete();
			}
			fileInfo = new FileInfo(string.Concat(Application.persistentDataPath, "/data/currentSalesOld.xml"));
			if (fileInfo.Exists)
			{
				fileInfo.Delete();
			}
		}
	}

	[XmlType("group_discount")]
	public sealed class GroupDiscountGoodSale : Sale
	{
		/// <summary>
		/// Each entry is a discount element inside list; XmlArrayItem sets that name in place of
		/// the type's own sole_discount.
		/// </summary>
		[XmlArray("list")]
		[XmlArrayItem("discount")]
		public SoleDiscountGoodSale[] SaleGoods;

		public GroupDiscountGoodSale()
		{
		}
	}

	[XmlType("group_bonus")]
	public sealed class GroupBonusGoodSale : Sale
	{
		[XmlArray("list")]
		[XmlArrayItem("bonus")]
		public SoleBonusGoodSale[] SaleGoods;

		public GroupBonusGoodSale()
		{
		}
	}

	public class CategorySaleParams
	{
		[XmlAttribute("category")]
		public ShopCategory SaleCategory;

		public CategorySaleParams()
		{
		}
	}

	[XmlType("bonus")]
	public sealed class CategoryBonusSaleParams : CategorySaleParams
	{
		[XmlAttribute("quantity")]
		public float SaleQuantityCoef;

		public CategoryBonusSaleParams()
		{
		}
	}

	[XmlType("discount")]
	public sealed class CategoryDiscountSaleParams : CategorySaleParams
	{
		[XmlAttribute("cost")]
		public float SaleCostCoef;

		public CategoryDiscountSaleParams()
		{
		}
	}

	[XmlType("category_discount")]
	public sealed class CategoryDiscountSale : Sale
	{
		/// <summary>
		/// Without XmlArrayItem, the items inside list take their element name from the XmlType of
		/// CategoryDiscountSaleParams, which is discount.
		/// </summary>
		[XmlArray("list")]
		public CategoryDiscountSaleParams[] CategoriesSale;

		public CategoryDiscountSale()
		{
		}
	}

	[XmlType("category_bonus")]
	public sealed class CategoryBonusSale : Sale
	{
		[XmlArray("list")]
		public CategoryBonusSaleParams[] CategoriesSale;

		public CategoryBonusSale()
		{
		}
	}

	[XmlType("sole_discount")]
	public sealed class SoleDiscountGoodSale : SoleGoodSale
	{
		[XmlAttribute("new_cost")]
		public float ShopNewCost;

		public SoleDiscountGoodSale()
		{
		}
	}

	[XmlType("sole_bonus")]
	public sealed class SoleBonusGoodSale : SoleGoodSale
	{
		[XmlAttribute("amount")]
		public int AddItemsAmount;

		public SoleBonusGoodSale()
		{
		}
	}

	public class SoleGoodSale
	{
		[XmlAttribute("shop_name")]
		public string ShopName;

		public SoleGoodSale()
		{
		}
	}

	[XmlType("actions_collections")]
	public class SalesCollection
	{
		[XmlAttribute("Down_time_max")]
		public float DownTimeMax;

		[XmlAttribute("Down_time_min")]
		public float DownTimeMin;

		[XmlArray("auto_collections")]
		public Sale[] AutoSales;

		public SalesCollection()
		{
		}

		/// <summary>
		/// The root element name Actions_Collections is set here and overrides the class's XmlType
		/// for the document root.
		/// </summary>
		public static SalesCollection LoadFromTextAsset(string path)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(SalesCollection), new XmlRootAttribute("Actions_Collections"));
			TextAsset textAsset = Resources.Load<TextAsset>(path);
			return xmlSerializer.Deserialize(new StringReader(textAsset.text)) as SalesCollection;
		}
	}
}
