/*
 * Builds, loads and queries a staggered grid of tiles held in a list indexed row by row, along
 * with a dictionary by identifier and a separate building list. Loading reads a version int, a
 * MapHeader, then the tiles. Reset clears and sizes the map, one empty tile is appended per cell,
 * and the stream fills them. Buildings are then collected, and FinalizeMapGeneration names, links
 * and decorates every tile. Static helpers give tile size and positions, and LoadHeader reads just
 * the header from a file or byte array.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;


/// <summary>
/// Serialized as version, name, nation count and size. MapController writes it right after its own
/// version int, which is why LoadHeader skips one int first.
/// </summary>
public class MapHeader : IXMemoryStream
{
    private int Version = 1;

    public string mapName;
    public  int     nationCount;
    public XVector2Int mapSize;

    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(mapName);
        memoryStream.Write(nationCount);
        memoryStream.Write( mapSize );
    }

    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();
        mapName = memoryStream.ReadString();
        nationCount = memoryStream.ReadInt();
        mapSize = memoryStream.ReadIXMemoryStreamInterface<XVector2Int>();
    }
}

public class MapController : XMonoObject, IXMemoryStream
{
    public MapHeader header;

    
    public RectTransform rectTransform { get; private set; }
    public RectTransform tileRectTransform { get; private set; }

    List<TileController> tileControllerList;

    public static MapController Current;

    int Version = 1;

    public void WriteTo(XMemoryStream memoryStream)
    {
        memoryStream.Write(Version);
        memoryStream.Write(this.header);
        memoryStream.Write(tileControllerList);
    }

    /// <summary>
    /// Reset empties the map, then one empty tile per cell is appended, with identifiers 0 to
    /// width*height-1, before the list is handed to ReadIXMemoryStreamInterfaceList. buildingList
    /// is then rebuilt from the loaded tiles. header must already exist, so OnAwake has to have
    /// run.
    /// </summary>
    public void ReadFrom(XMemoryStream memoryStream)
    {
        int version = memoryStream.ReadInt();
        this.header.ReadFrom(memoryStream);

        Reset(header.mapSize.width, header.mapSize.height);

        for (int i = 0; i < header.mapSize.width * header.mapSize.height; ++i)
        {
            AddTile(TileController.GenerateEmptyTileController());
        }
        memoryStream.ReadIXMemoryStreamInterfaceList(tileControllerList);

        foreach (TileController tileController in tileControllerList)
        {
            if (TileResourceManager.IsBuilding(tileController))
            {
                buildingList.Add(tileController);
            }
            else
            {
                buildingList.Remove(tileController);
            }
        }


        FinalizeMapGeneration();        
    }

    /// <summary>
    /// Reads only the leading header of a map binary. The first int is the controller's version,
    /// then MapHeader reads its own version and fields. No tiles are created.
    /// </summary>
    public static MapHeader LoadHeader( byte[] mapBinary )
    {
        XMemoryStream memoryStream = new XMemoryStream();
        memoryStream.Write(mapBinary);
        memoryStream.Position = 0;

        int version = memoryStream.ReadInt();

        MapHeader mapHeader = new MapHeader();
        mapHeader.ReadFrom(memoryStream);

        return mapHeader;
    }

    public static MapHeader LoadHeader(string mapFileName)
    {
        XMemoryStream memoryStream = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile(mapFileName);
        memoryStream.Position = 0;
        int version = memoryStream.ReadInt();
        MapHeader mapHeader = new MapHeader();
        mapHeader.ReadFrom(memoryStream);
        return mapHeader;
    }

    public void LoadMap(string mapFileName)
    {
        XMemoryStream memoryStream = XSingletonMonoObject<XStreamingAssetsInfoManager>.Instance.LoadFile(mapFileName);
        memoryStream.Position = 0;
        LoadMap(memoryStream);
    }

    public void LoadMap(XMemoryStream memoryStream)
    {
        ReadFrom(memoryStream);
    }

    protected override void OnAwake()
    {
        base.OnAwake();
        Current = this;
        rectTransform = GetComponent<RectTransform>();
        // Requires a child named Tile under this object.
        tileRectTransform = transform.FindChild("Tile").GetComponent<RectTransform>();

        header = new MapHeader();                
    }

    void CallEventListenerTileClicked(TileController tileController)
    {
        List<IMapController> iMapControllerList = GetEventListener<IMapController>();
        foreach(IMapController iMapController in iMapControllerList)
        {
            iMapController.TileClicked( tileController);
        }
    }

    /// <summary>
    /// Returns the current tiles to TileControllerGenerator and starts new, empty collections.
    /// Tiles are not recreated here, so callers must add width*height tiles in row-major order for
    /// GetTile(x, y) to index correctly. Height uses 3/4-tile row spacing: a 10x8 map is 10*52+26 =
    /// 546 by 52+7*39 = 325.
    /// </summary>
    public void Reset(int mapSizeWidth, int mapSizeHeight)
    {
        tileRectTransform.DetachChildren();

        if (null != tileControllerList)
        {
            XSingletonMonoObject < TileControllerGenerator >.Instance.ReturnUsedTileController( tileControllerList );
        }

        tileControllerList = new List<TileController>();
        tileControllerDictionary = new Dictionary<int, TileController>();
        header.mapSize = new XVector2Int(mapSizeWidth, mapSizeHeight);

        rectTransform.sizeDelta = XVector2Helper.Create(
            mapSizeWidth * TileSize().x + TileSize().x * 0.5f ,
            TileSize().y + (mapSizeHeight - 1) * TileSize().y * 3 / 4  );
        rectTransform.localScale = XVector2Helper.Create(1.0f);

        buildingList = new List<TileController>();
    }

    
    public void AddTile(XVector2Int tilePosition, TileResourceManager.TileType tileType, bool road, int nationIdentifier )
    {
        TileController tileController = TileController.GenerateEmptyTileController();
        tileController.SetData(tilePosition, tileType, road, nationIdentifier);

        AddTile(tileController);

    }

    /// <summary>
    /// The identifier is the list index at insertion, so identifiers run 0..n-1 and the dictionary
    /// and list agree. SetAsLastSibling keeps drawing order equal to insertion order.
    /// </summary>
    void AddTile( TileController tileController)
    {
        tileController.tileIdentifier = tileControllerList.Count;
        tileControllerList.Add(tileController);
        tileController.rectTransform.SetAsLastSibling();

        tileControllerDictionary.Add(tileController.tileIdentifier, tileController);
    }

    /// <summary>
    /// The passes run one after another over the whole list, so each pass sees every tile already
    /// handled by the previous one: naming, six-neighbour linking, land boundaries, water shoreline
    /// sprites, then roads.
    /// </summary>
    public void FinalizeMapGeneration()
    {
        foreach (TileController tileController in tileControllerList)
        {
            // Row comes first: the tile at x 3, y 2 is named "Tile 2x3".
            tileController.name = "Tile " + tileController.tilePosition.y.ToString() + "x" + tileController.tilePosition.x.ToString();
        }

        foreach(TileController tileController in tileControllerList)
        {
            tileController.LinkedTileControllerList_Add(tileController.LinkedTileLeft());
            tileController.LinkedTileControllerList_Add(tileController.LinkedTileRight());
            tileController.LinkedTileControllerList_Add(tileController.LinkedTileLeftBottom());
            tileController.LinkedTileControllerList_Add(tileController.LinkedTileLeftTop());
            tileController.LinkedTileControllerList_Add(tileController.LinkedTileRightBottom());
            tileController.LinkedTileControllerList_Add(tileController.LinkedTileRightTop());
        }

        foreach(TileController tileController in tileControllerList)
        {
            tileController.ResetLandBoundary();
        }

        // Only water tiles change here. A water tile with non-water tiles both above-left and
        // above-right gets the both-sides sprite, and one with only one of them gets the matching
        // side sprite. A missing neighbour at the map edge counts as no land.
        foreach(TileController tileController in tileControllerList)
        {
            if (tileController.tileType != TileResourceManager.TileType.TileWater)
                continue;

            bool hasLinkTopLeft = false;
            bool hasLinkTopRight = false;

            TileController linkTopLeft = tileController.LinkedTileLeftTop();
            TileController linkTopRight = tileController.LinkedTileRightTop();

            if (null != linkTopLeft && linkTopLeft.tileType != TileResourceManager.TileType.TileWater)
                hasLinkTopLeft = true;

            if (null != linkTopRight && linkTopRight.tileType != TileResourceManager.TileType.TileWater)
                hasLinkTopRight = true;

            if (hasLinkTopLeft && hasLinkTopRight)
            {
                tileController.tileImage.sprite =
                TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandEachside];
            }
            else if (hasLinkTopLeft)
            {
                tileController.tileImage.sprite =
                TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandLeftTop];
            }
            else if (hasLinkTopRight)
            {
                tileController.tileImage.sprite =
                TileResourceManager.Current.tileSpriteArray[(int)TileResourceManager.TileType.TileWaterWithLandRightTop];
            }
        }

        foreach (TileController tileController in tileControllerList)
        {
            if (tileController.road)
            {
                tileController.BuildRoad();
            }
        }

    }

    /// <summary>
    /// Out-of-range coordinates return null instead of throwing. The index is row-major: on a width
    /// 10 map, (3,2) is entry 23.
    /// </summary>
    public TileController GetTile(int tilePositionX, int tilePositionY)
    {
        if (tilePositionX < 0 || tilePositionX >= header.mapSize.width || tilePositionY < 0 || tilePositionY >= header.mapSize.height)
        {
            return null;
        }

        return tileControllerList[tilePositionY * header.mapSize.width + tilePositionX];
    }

    public void OnTileClicked(TileController tileController)
    {
        CallEventListenerTileClicked(tileController);
    }

    public int HeadQuartersCount()
    {
        // Passes true, so neutral headquarters are counted too.
        return HeadQuartersList(true).Count;
    }

    /// <summary>
    /// Filters buildingList rather than scanning every tile. The local list shadows the tile list
    /// field.
    /// </summary>
    public List<TileController> HeadQuartersList( bool includeNeurtalBuilding )
    {
        List<TileController> tileControllerList = new List<TileController>();
        foreach(TileController tileController in buildingList )
        {
            if ( TileResourceManager.IsHeadQuarters(tileController.tileType, includeNeurtalBuilding ))
            {
                tileControllerList.Add(tileController);
            }
        }

        return tileControllerList;
    }

    public List<TileController> BuildingList(int colorIndex)
    {
        // Builds a new list on each call; it is empty when no building has that colour index.
        List<TileController> colorBuildingList = new List<TileController>();
        foreach (TileController tileController in buildingList)
        {
            if ( TileResourceManager.GetBuildingColorIndex(tileController) == colorIndex )
            {
                colorBuildingList.Add(tileController);
            }
        }
        return colorBuildingList;        
    }

    public TileController GetTile(int tileIdentifier)
    {
        // Unlike the coordinate overload, an unknown identifier throws KeyNotFoundException from
        // the dictionary.
        return tileControllerDictionary[tileIdentifier];
    }

    public TileController GetTile(XVector2Int tilePosition)
    {
        return GetTile(tilePosition.x, tilePosition.y);
    }

    public static Vector2 TileSize()
    {
        return XVector2Helper.Create( 52.0f, 52.0f );
    }

    public static Vector2 TileWorldPosition(XVector2Int tilePosition)
    {
        return TileWorldPosition(tilePosition.x, tilePosition.y);
    }

    /// <summary>
    /// Odd rows shift right by half a tile and rows are 3/4 of a tile apart, the staggered layout
    /// that Reset sizes the map for. Example: (2,1) gives x 26 + 2*52 = 130, y 39.
    /// </summary>
    public static Vector2 TileWorldPosition(int tilePositionX, int tilePositionY)
    {
        float offsetX;

        if (tilePositionY % 2 == 0)
        {
            offsetX = 0.0f;
        }
        else
        {
            offsetX = TileSize().x / 2.0f;
        }
        return XVector2Helper.Create(offsetX + tilePositionX * TileSize().x, tilePositionY * (TileSize().y * 3 / 4));
    }

    Dictionary<int, TileController> tileControllerDictionary;

    public List<TileController> buildingList;
}
