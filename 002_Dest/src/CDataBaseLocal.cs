using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LitJson;
using Microsoft.Data.Sqlite;

/// <summary>
/// The local catalogue. Callers open it, run one query and close it again. The tables are
/// those of 002_Dest/catalogue.sql; a column fills the member of the same name.
/// </summary>
public class CDataBaseLocal
{
	private SqliteConnection connection;

	// Products with their category name and sort.
	private const string ProductSql = "SELECT p.*, c.Name AS categoryName, c.proSort FROM Products p LEFT JOIN ProductCategories c ON c.ID = p.CategoryID ";

	/// <summary>
	/// Opens the database; the path comes as "URI=file:" + path.
	/// </summary>
	public void OpenDB( string connectionString )
	{
		SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
		builder.DataSource = connectionString.Replace( "URI=file:", string.Empty );
		// Not pooled, so closing releases the file.
		builder.Pooling = false;
		connection = new SqliteConnection( builder.ToString() );
		connection.Open();
	}

	public void CloseDB()
	{
		connection.Dispose();
		connection = null;
	}

	#region Products

	/// <summary>
	/// A product with its models, their textures and shader groups; a blank product when there is
	/// no such product (a room without a ceiling or floor texture asks for one).
	/// </summary>
	public Products fnGetReleaseData( string strID )
	{
		return ReadProducts( "WHERE p.ID = @p0", strID ).FirstOrDefault() ?? new Products();
	}

	public List<Products> fnGetProductReleaseDataByProductIDs( List<string> productIDs )
	{
		object[] ids = SplitIDs( string.Join( ",", productIDs.ToArray() ) );
		return ReadProducts( "WHERE p.ID IN (" + InList( ids.Length ) + ") ORDER BY p.ID", ids );
	}

	/// <summary>
	/// The products of comma-separated IDs, keyed by product ID.
	/// </summary>
	public Dictionary<int, Products> GetProductInfoByProductIDs( string products )
	{
		object[] ids = SplitIDs( products );
		Dictionary<int, Products> dic = new Dictionary<int, Products>();
		foreach ( Products item in ReadProducts( "WHERE p.ID IN (" + InList( ids.Length ) + ")", ids ) )
		{
			dic[ int.Parse( item.ID ) ] = item;
		}
		return dic;
	}

	/// <summary>
	/// Sort of a product from its category; defaultCommon when it has none.
	/// </summary>
	public ProduceSortList fnGetProductSort( string strID )
	{
		object sort = Scalar( "SELECT c.proSort FROM Products p JOIN ProductCategories c ON c.ID = p.CategoryID WHERE p.ID = @p0", strID );
		if ( sort == null )
		{
			return ProduceSortList.defaultCommon;
		}
		return (ProduceSortList)Convert.ToInt32( sort );
	}

	/// <summary>
	/// IDs of the categories whose comma-separated Properties hold the property.
	/// </summary>
	public List<string> fnGetProductSortOnProperties( string properties )
	{
		return Column( "SELECT ID FROM ProductCategories WHERE instr(',' || Properties || ',', ',' || @p0 || ',') > 0 ORDER BY ID", properties );
	}

	/// <summary>
	/// IDs of the category with this name and of all its sub categories, joined with ','.
	/// The scene's first start asks before the host has set the catalogue: then there are none.
	/// </summary>
	public string fnGetCategorysOnName( string name )
	{
		if ( connection.DataSource == string.Empty )
		{
			return string.Empty;
		}
		List<string> ids = Column( "WITH RECURSIVE Sub(ID) AS (SELECT ID FROM ProductCategories WHERE Name = @p0 " +
			"UNION SELECT c.ID FROM ProductCategories c JOIN Sub ON c.ParentID = Sub.ID) SELECT ID FROM Sub", name );
		return string.Join( ",", ids.ToArray() );
	}

	public RelationProduct fnGetRelationProduct( string proID )
	{
		return First<RelationProduct>( "SELECT * FROM RelationProduct WHERE ProductID = @p0", proID );
	}

	/// <summary>
	/// Texture download URL of a material product.
	/// </summary>
	public string fnGetD3ProductTexDownloadNameByProID( long proID )
	{
		object url = Scalar( "SELECT FloorTexturedownloadURL FROM Products WHERE ID = @p0", proID );
		return url as string;
	}

	/// <summary>
	/// The product's default texture ID; 0 when there is none.
	/// </summary>
	public long getTextureIDByProductID( string proID )
	{
		object id = Scalar( "SELECT TextureID FROM Products WHERE ID = @p0", proID );
		return id == null ? 0 : Convert.ToInt64( id );
	}

	/// <summary>
	/// Size of a product's floor texture; -10 for a size it doesn't have.
	/// </summary>
	public void fnGetFloorTextureWidthHegiht( string strID, out double width, out double height )
	{
		width = -10;
		height = -10;
		using ( SqliteCommand cmd = Command( "SELECT FloorTextureWidth, FloorTextureHeight FROM Products WHERE ID = @p0", strID ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			if ( reader.Read() )
			{
				if ( !reader.IsDBNull( 0 ) )
				{
					width = reader.GetDouble( 0 );
				}
				if ( !reader.IsDBNull( 1 ) )
				{
					height = reader.GetDouble( 1 );
				}
			}
		}
	}

	/// <summary>
	/// Plan (top view) image URLs of the models of these products (comma-separated IDs).
	/// </summary>
	public List<string> fnGetOverlookingImgPathByIDs( string ids )
	{
		object[] values = SplitIDs( ids );
		return Column( "SELECT DISTINCT PlanformUrl FROM ProductModels WHERE PlanformUrl IS NOT NULL AND ProductID IN (" + InList( values.Length ) + ")", values );
	}

	/// <summary>
	/// Writes the local load status (a SourcesLoadStatus value) of a product.
	/// </summary>
	public void fnUpdateLoadStatusModel( string strProductID, string status )
	{
		Execute( "INSERT OR REPLACE INTO ProductLoadStatus (ProductID, LoadStatus) VALUES (@p0, @p1)", strProductID, status );
	}

	#endregion

	#region Models

	/// <summary>
	/// A model with its textures; null when there is no such model.
	/// </summary>
	public ProductModels fnGetModelLocal( string strID )
	{
		ProductModels model = First<ProductModels>( "SELECT * FROM ProductModels WHERE ID = @p0", strID );
		if ( model != null )
		{
			FillModel( model );
		}
		return model;
	}

	/// <summary>
	/// A texture set with its shader groups; null when there is no such texture set.
	/// </summary>
	public ProductModelTextures fnGetProductModelTextures( string strID )
	{
		ProductModelTextures texture = First<ProductModelTextures>( "SELECT * FROM ProductModelTextures WHERE ID = @p0", strID );
		if ( texture != null )
		{
			FillTexture( texture );
		}
		return texture;
	}

	/// <summary>
	/// A user's custom image by its GUID; an empty record (ID null) when there is none.
	/// </summary>
	public UserCustomImage fnGetUserCustomImageData( string strID )
	{
		return First<UserCustomImage>( "SELECT * FROM UserCustomImage WHERE GUID = @p0", strID ) ?? new UserCustomImage();
	}

	#endregion

	#region Prices

	/// <summary>
	/// A price option detail by its ID or, when no ID is given, its GUID; null when none matches.
	/// </summary>
	public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetailByIDOrGUID( string dID, string dGUID )
	{
		return First<ProductPriceOptionDetails>( "SELECT * FROM ProductPriceOptionDetails WHERE ID = @p0 OR GUID = @p1", dID, dGUID );
	}

	/// <summary>
	/// The pattern (PinHua) options of a product.
	/// </summary>
	public List<ProductPriceOptionDetails> getPinHuaPriceOptions( string productID )
	{
		return Query<ProductPriceOptionDetails>( "SELECT * FROM ProductPriceOptionDetails WHERE ProductID = @p0 ORDER BY ID", productID );
	}

	/// <summary>
	/// CanSell (1: show the price) of each product, keyed by product ID.
	/// </summary>
	public Dictionary<int, int> GetIfShowPriceByProductIDs( string products )
	{
		object[] ids = SplitIDs( products );
		Dictionary<int, int> dic = new Dictionary<int, int>();
		using ( SqliteCommand cmd = Command( "SELECT ID, IFNULL(CanSell, 0) FROM Products WHERE ID IN (" + InList( ids.Length ) + ")", ids ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			while ( reader.Read() )
			{
				dic[ reader.GetInt32( 0 ) ] = reader.GetInt32( 1 );
			}
		}
		return dic;
	}

	/// <summary>
	/// Option titles of each price, keyed by price ID.
	/// </summary>
	public Dictionary<int, List<string>> GetProductPriceOptionByPriceIDs( string priceIDs )
	{
		object[] ids = SplitIDs( priceIDs );
		Dictionary<int, List<string>> dic = new Dictionary<int, List<string>>();
		using ( SqliteCommand cmd = Command( "SELECT PriceID, Title FROM ProductPriceOptionDetails WHERE PriceID IN (" + InList( ids.Length ) + ") ORDER BY PriceID, ID", ids ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			while ( reader.Read() )
			{
				int priceID = reader.GetInt32( 0 );
				if ( !dic.ContainsKey( priceID ) )
				{
					dic.Add( priceID, new List<string>() );
				}
				dic[ priceID ].Add( reader.IsDBNull( 1 ) ? null : reader.GetString( 1 ) );
			}
		}
		return dic;
	}

	/// <summary>
	/// Stores of each product, keyed by product ID.
	/// </summary>
	public Dictionary<int, List<ProductJingXiaoShang>> GetProductStoreAddressByProductIDs( string products )
	{
		object[] ids = SplitIDs( products );
		Dictionary<int, List<ProductJingXiaoShang>> dic = new Dictionary<int, List<ProductJingXiaoShang>>();
		using ( SqliteCommand cmd = Command( "SELECT * FROM ProductJingXiaoShang WHERE ProductID IN (" + InList( ids.Length ) + ") ORDER BY ID", ids ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			while ( reader.Read() )
			{
				int productID = Convert.ToInt32( reader[ "ProductID" ] );
				if ( !dic.ContainsKey( productID ) )
				{
					dic.Add( productID, new List<ProductJingXiaoShang>() );
				}
				dic[ productID ].Add( ReadRow<ProductJingXiaoShang>( reader ) );
			}
		}
		return dic;
	}

	/// <summary>
	/// Price of a price ID; 0 when there is none.
	/// </summary>
	public double GetProPriceByPriceID( int priceID )
	{
		object price = Scalar( "SELECT Price FROM ProductPrices WHERE ID = @p0", priceID );
		return price == null ? 0 : Convert.ToDouble( price );
	}

	/// <summary>
	/// Sale price of each price ID that has one.
	/// </summary>
	public Dictionary<int, float> GetProPricesByPriceIDs( string priceIDs )
	{
		object[] ids = SplitIDs( priceIDs );
		Dictionary<int, float> dic = new Dictionary<int, float>();
		using ( SqliteCommand cmd = Command( "SELECT ID, Price FROM ProductPrices WHERE Price IS NOT NULL AND ID IN (" + InList( ids.Length ) + ")", ids ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			while ( reader.Read() )
			{
				dic[ reader.GetInt32( 0 ) ] = reader.GetFloat( 1 );
			}
		}
		return dic;
	}

	#endregion

	#region Houses, groups and screenshots

	/// <summary>
	/// ID of the house layout with this GUID; 0 when there is none.
	/// </summary>
	public int fnGetHouseLayoutIDByGUID( string guid )
	{
		object id = Scalar( "SELECT ID FROM HouseLayouts WHERE GUID = @p0", guid );
		return id == null ? 0 : Convert.ToInt32( id );
	}

	/// <summary>
	/// Marks downloaded each house layout whose products are all downloaded.
	/// </summary>
	public void fnCheckHouseLayoutDownloadStatus()
	{
		Execute( "UPDATE HouseLayouts SET LoadStatus = @p0 WHERE NOT EXISTS (SELECT 1 FROM HouseLayoutProducts h " +
			"LEFT JOIN ProductLoadStatus s ON s.ProductID = h.ProductID WHERE h.HouseLayoutID = HouseLayouts.ID AND IFNULL(s.LoadStatus, 0) <> @p0)",
			(int)SourcesLoadStatus.DownloadComplete );
	}

	/// <summary>
	/// A favourite group by its GUID; null when there is none.
	/// </summary>
	public FavoritesGroup fnFavoritesGroupDataByGUID( string guid )
	{
		string json = Scalar( "SELECT GroupJson FROM FavoritesGroups WHERE GUID = @p0", guid ) as string;
		return json == null ? null : JsonMapper.ToObject<FavoritesGroup>( json );
	}

	/// <summary>
	/// Marks a favourite group downloaded.
	/// </summary>
	public void fnGroupDownloadedUpdateDB( string groupGUID )
	{
		Execute( "UPDATE FavoritesGroups SET LoadStatus = @p1 WHERE GUID = @p0", groupGUID, (int)SourcesLoadStatus.DownloadComplete );
	}

	public List<D3ProductScreenshotRelationshipDto> getHouseImageByHouseGUID( string guid )
	{
		return Query<D3ProductScreenshotRelationshipDto>( "SELECT * FROM D3ProductScreenshotRelationship WHERE houseGUID = @p0", guid );
	}

	public List<D3ProductScreenshotRelationshipDto> getHouseImageByRoomGUID( string guid )
	{
		return Query<D3ProductScreenshotRelationshipDto>( "SELECT * FROM D3ProductScreenshotRelationship WHERE RoomGUID = @p0", guid );
	}

	/// <summary>
	/// Small image URL of each screenshot GUID that has one; the GUIDs come quoted, as 'a','b'.
	/// </summary>
	public Dictionary<string, string> getNoSmallImgHouseImageByGUIDs( string guids )
	{
		object[] values = guids.Split( ',' ).Select( g => (object)g.Trim( ' ', '\'' ) ).ToArray();
		Dictionary<string, string> dic = new Dictionary<string, string>();
		using ( SqliteCommand cmd = Command( "SELECT gUID, SmallImageUrl FROM D3ProductScreenshotRelationship WHERE SmallImageUrl <> '' AND gUID IN (" + InList( values.Length ) + ")", values ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			while ( reader.Read() )
			{
				dic[ reader.GetString( 0 ) ] = reader.GetString( 1 );
			}
		}
		return dic;
	}

	#endregion

	#region Reading

	// Products, each with its models (the lowest ID first).
	private List<Products> ReadProducts( string where, params object[] values )
	{
		List<Products> list = Query<Products>( ProductSql + where, values );
		foreach ( Products item in list )
		{
			item.ModelList = Query<ProductModels>( "SELECT * FROM ProductModels WHERE ProductID = @p0 ORDER BY ID", item.ID );
			foreach ( ProductModels model in item.ModelList )
			{
				FillModel( model );
			}
		}
		return list;
	}

	private void FillModel( ProductModels model )
	{
		model.ModelMakeUPList = Query<ProductModelTextures>( "SELECT * FROM ProductModelTextures WHERE ModelID = @p0 ORDER BY ID", model.ID );
		foreach ( ProductModelTextures texture in model.ModelMakeUPList )
		{
			FillTexture( texture );
		}
	}

	private void FillTexture( ProductModelTextures texture )
	{
		texture.TextureList = Query<ProductModelSubGroups>( "SELECT * FROM ProductModelSubGroups WHERE TextureID = @p0 ORDER BY ID", texture.ID );
	}

	// The values are bound in order as @p0, @p1, ...; null as NULL.
	private SqliteCommand Command( string sql, params object[] values )
	{
		SqliteCommand cmd = connection.CreateCommand();
		cmd.CommandText = sql;
		for ( int i = 0; i < values.Length; i++ )
		{
			cmd.Parameters.AddWithValue( "@p" + i, values[ i ] ?? DBNull.Value );
		}
		return cmd;
	}

	private void Execute( string sql, params object[] values )
	{
		using ( SqliteCommand cmd = Command( sql, values ) )
		{
			cmd.ExecuteNonQuery();
		}
	}

	// First column of the first row; null when there is no row or it is NULL.
	private object Scalar( string sql, params object[] values )
	{
		using ( SqliteCommand cmd = Command( sql, values ) )
		{
			object value = cmd.ExecuteScalar();
			return value is DBNull ? null : value;
		}
	}

	// First column of every row, as text.
	private List<string> Column( string sql, params object[] values )
	{
		List<string> list = new List<string>();
		using ( SqliteCommand cmd = Command( sql, values ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			while ( reader.Read() )
			{
				list.Add( reader.GetString( 0 ) );
			}
		}
		return list;
	}

	// The first row; null when there is none.
	private T First<T>( string sql, params object[] values ) where T : class, new()
	{
		List<T> list = Query<T>( sql + " LIMIT 1", values );
		return list.Count > 0 ? list[ 0 ] : null;
	}

	private List<T> Query<T>( string sql, params object[] values ) where T : new()
	{
		List<T> list = new List<T>();
		using ( SqliteCommand cmd = Command( sql, values ) )
		using ( SqliteDataReader reader = cmd.ExecuteReader() )
		{
			while ( reader.Read() )
			{
				list.Add( ReadRow<T>( reader ) );
			}
		}
		return list;
	}

	// Each column sets the property of the same name; NULL leaves it as it is.
	private static T ReadRow<T>( SqliteDataReader reader ) where T : new()
	{
		T item = new T();
		for ( int i = 0; i < reader.FieldCount; i++ )
		{
			PropertyInfo property = typeof( T ).GetProperty( reader.GetName( i ) );
			if ( property == null || reader.IsDBNull( i ) )
			{
				continue;
			}
			Type type = property.PropertyType;
			object value = reader.GetValue( i );
			property.SetValue( item, type.IsEnum ? Enum.ToObject( type, value ) : Convert.ChangeType( value, type, CultureInfo.InvariantCulture ), null );
		}
		return item;
	}

	// The integer IDs of a comma-separated list; anything else can't match an ID.
	private static object[] SplitIDs( string ids )
	{
		List<object> list = new List<object>();
		foreach ( string item in ids.Split( ',' ) )
		{
			long id;
			if ( long.TryParse( item.Trim(), out id ) )
			{
				list.Add( id );
			}
		}
		return list.ToArray();
	}

	// "@p0,@p1,..." for an IN list of count values.
	private static string InList( int count )
	{
		return string.Join( ",", Enumerable.Range( 0, count ).Select( i => "@p" + i ).ToArray() );
	}

	#endregion
}
