/*
 * Holds arbitrary objects in a two-level in-memory map shared by all callers: a category name
 * selects an inner dictionary, and a key selects the value. The overloads without a key use
 * DefaultKey, so a category can act as a single slot. Get casts the stored object to T and returns
 * a default when either the category or the key is missing.
 */
using System;
using System.Collections.Generic;

namespace ZalteVo.Data
{
	public class DataCache
	{
		private static Dictionary<string , Dictionary<string , System.Object> > s_Items = new Dictionary<string , Dictionary<string , System.Object> >();

		public const string DefaultKey = "default";

		// 하나의 카테고리에서만 저장/ 접근
		public static void Set( string category , System.Object value )
		{
			Set( category , DefaultKey , value );
		}

		// 등록된 카테고리 범위 내의 키로 저장/접근
		public static void Set( string category , string key , System.Object value )
		{
			Dictionary<string , System.Object> categoryItems;

			// Setting an existing key overwrites its value, while the first write to a category
			// creates that category's inner dictionary.
			if (s_Items.TryGetValue (category, out categoryItems)) {
				categoryItems[key] = value;
			} else {
				categoryItems = new Dictionary<string, object> ();
				categoryItems [key] = value;
				s_Items [category] = categoryItems;
			}
		}

		public static T Get<T>( string category  )
		{
			return Get<T>( category , DefaultKey );
		}

		public static T Get<T>( string category , string key )
		{
			return Get<T>( category , key , default(T) );
		}

		public static T Get<T>( string category , string key , T defaultValue )
		{
			Dictionary<string , System.Object> categoryItems;
			System.Object value;
			if( s_Items.TryGetValue( category , out categoryItems ) && categoryItems.TryGetValue( key , out value ) )
			{
				// A stored value of another type makes this cast throw InvalidCastException rather
				// than return defaultValue.
				return (T)value;
			}

			return  defaultValue;
		}

		public static void Remove( string category )
		{
			s_Items.Remove(category);
		}

		public static void Clear(  )
		{
			s_Items.Clear();
		}

		public static void Clear( string category )
		{
			Dictionary<string , System.Object> categoryItems;
			if( s_Items.TryGetValue( category , out categoryItems ) )
			{
				// Unlike Remove, this keeps the now empty category in the outer map.
				categoryItems.Clear();
			}
		}
	}
}
