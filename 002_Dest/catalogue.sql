-- Local catalogue read by CDataBaseLocal (002_Dest/src/CDataBaseLocal.cs).
-- Column names follow the members of the objects they fill.

-- Product categories; the wall category is named '墙壁'. proSort is the ProduceSortList
-- value of the products in the category; Properties is a comma-separated list.
CREATE TABLE IF NOT EXISTS ProductCategories (
    ID INTEGER PRIMARY KEY,
    Name TEXT,
    ParentID INTEGER,
    Properties TEXT,
    proSort INTEGER
);

-- Released products. TextureID is the product's default texture (makeup) ID;
-- FloorTextureWidth/Height the size of its floor texture.
CREATE TABLE IF NOT EXISTS Products (
    ID INTEGER PRIMARY KEY,
    Name TEXT,
    CategoryID INTEGER,
    IsMaterial INTEGER,
    CanUseIn3D INTEGER,
    CanSell INTEGER,
    DefaultPriceID INTEGER,
    DefaultFinallyPrice REAL,
    DefaultCrossedPrice REAL,
    AreaSizeSquareMeters REAL,
    SmallImageURL TEXT,
    ButtonImageUrl TEXT,
    FloorTexturedownloadURL TEXT,
    FloorTextureResourceSize INTEGER,
    FloorTextureWidth REAL,
    FloorTextureHeight REAL,
    AroundCornerURL TEXT,
    TextureID INTEGER
);

-- 3D models of a product; the lowest ID is the default one.
CREATE TABLE IF NOT EXISTS ProductModels (
    ID INTEGER PRIMARY KEY,
    ProductID INTEGER,
    U3DFileUrl TEXT,
    U3DFileResourceSize INTEGER,
    PlanformUrl TEXT,
    ProductLength REAL,
    ProductWeight REAL,
    ProductHeight REAL,
    Length REAL,
    Weight REAL,
    Height REAL
);

-- Texture sets (makeups) of a model.
CREATE TABLE IF NOT EXISTS ProductModelTextures (
    ID INTEGER PRIMARY KEY,
    ModelID INTEGER,
    ImageU3DUrl TEXT,
    ImageU3DFileResourceSize INTEGER,
    smallImageU3DUrl TEXT,
    smallImageU3DUrlResourceSize INTEGER,
    Width REAL,
    Height REAL
);

-- Shader sub groups of a texture set.
CREATE TABLE IF NOT EXISTS ProductModelSubGroups (
    ID INTEGER PRIMARY KEY,
    TextureID INTEGER,
    Code TEXT,
    ShaderUrl TEXT,
    ShaderFileResourceSize INTEGER
);

-- Local load status of a product's files (SourcesLoadStatus).
CREATE TABLE IF NOT EXISTS ProductLoadStatus (
    ProductID INTEGER PRIMARY KEY,
    LoadStatus INTEGER
);

-- Products matched with a house product.
CREATE TABLE IF NOT EXISTS RelationProduct (
    ProductID INTEGER,
    RelationProductID INTEGER,
    ModelID INTEGER,
    TextureMakeUpID INTEGER,
    PriceID INTEGER
);

-- Prices (specifications) of a product.
CREATE TABLE IF NOT EXISTS ProductPrices (
    ID INTEGER PRIMARY KEY,
    ProductID INTEGER,
    Price REAL
);

-- Price option details: the titles of a price, and the pattern options of a product.
CREATE TABLE IF NOT EXISTS ProductPriceOptionDetails (
    ID INTEGER PRIMARY KEY,
    GUID TEXT,
    ProductID INTEGER,
    PriceID INTEGER,
    PriceOptionID TEXT,
    Title TEXT,
    TitleImageURL TEXT,
    ImageU3DUrl TEXT,
    Width REAL,
    Height REAL,
    CloudRenderName TEXT,
    ProductDraftID TEXT
);

-- Stores (经销商) selling a product.
CREATE TABLE IF NOT EXISTS ProductJingXiaoShang (
    ID INTEGER PRIMARY KEY,
    ProductID INTEGER
);

-- House layouts on the device and the products they use.
CREATE TABLE IF NOT EXISTS HouseLayouts (
    ID INTEGER PRIMARY KEY,
    GUID TEXT,
    LoadStatus INTEGER
);

CREATE TABLE IF NOT EXISTS HouseLayoutProducts (
    HouseLayoutID INTEGER,
    ProductID INTEGER
);

-- Favourite product groups; GroupJson is a FavoritesGroup in JSON.
CREATE TABLE IF NOT EXISTS FavoritesGroups (
    GUID TEXT PRIMARY KEY,
    GroupJson TEXT,
    LoadStatus INTEGER
);

-- Screenshots of houses and rooms.
CREATE TABLE IF NOT EXISTS D3ProductScreenshotRelationship (
    gUID TEXT,
    id TEXT,
    downLoadUrl TEXT,
    SmallImageUrl TEXT,
    downLoadAllUrl TEXT,
    statusUpload INTEGER,
    houseGUID TEXT,
    RoomGUID TEXT,
    Type INTEGER,
    CloudRenderID INTEGER,
    CloudRenderProgress INTEGER,
    CloudRenderImageSize INTEGER
);

-- Images uploaded by the user.
CREATE TABLE IF NOT EXISTS UserCustomImage (
    ID INTEGER PRIMARY KEY,
    GUID TEXT,
    DownloadUrl TEXT,
    DefaultWidth REAL,
    DefaultHeight REAL
);
