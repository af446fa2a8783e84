/*
 * Links a placed scene object to its data record and tracks when it overlaps other placed pieces.
 * CheckMyProDeleteStatus uses myType to choose the lookup for myProGUID and reports whether that
 * record has DeleteStatus 1. The trigger handlers skip colliders whose names contain Wall or
 * Floor, and skip pieces of the two excluded sorts on either side. When another "player"-tagged
 * piece enters, they set the shared CHouse3D_Drag.isTriggerStay flag, recolour furniture and
 * record the other piece in currentOverlapFurs. On exit they remove that piece and restore the
 * colour once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FurnitureInfo3D : MonoBehaviour {
    /// <summary>
    /// Chooses the lookup in CheckMyProDeleteStatus; 4 and any other value fall to default, so
    /// those pieces are never reported as deleted.
    /// </summary>
    public int myType = 0; // 0 家具， 1 门，2 窗户，3 hole，4 yaoxian
    /// <summary>
    /// The key passed to all four lookups.
    /// </summary>
    public string myProGUID;

    public ProduceSortList myProSort;
    public Products dtoParms = null;

    public GameObject furniture = null;
    public GameObject parentWall = null;

    /// <summary>
    /// Filled by OnTriggerEnter and pruned by OnTriggerExit; when it is empty, the colour is reset.
    /// </summary>
    public List<GameObject> currentOverlapFurs = new List<GameObject>();//记录当前与其重叠的家具
    public bool isNewPinHua = false;
    public YaoXianDto yaoXianDto = null;//新版腰线的dto
    public BoDaXianDto boDaXianDto = null;
    /// <summary>
    /// A missing record counts as not deleted. Each branch runs its lookup twice, once for the null
    /// test and once to read DeleteStatus.
    /// </summary>
    public bool CheckMyProDeleteStatus()//用来判断自己的dto是否被删除
    {
        bool returnInt = false;
        switch (myType)
        {
            case 0:
                if (GetMyProductDto() != null)
                {
                    if (GetMyProductDto().DeleteStatus == 1)
                    {
                        returnInt = true;
                    }
                }
                break;
            case 1:
                if (GetMyDoorDto() != null)
                {
                    if (GetMyDoorDto().DeleteStatus == 1)
                    {
                        returnInt = true;
                    }
                }
                break;
            case 2:
                if (GetMyWinDto() != null)
                {
                    if (GetMyWinDto().DeleteStatus == 1)
                    {
                        returnInt = true;
                    }
                }
                break;
            case 3:
                if (GetMyHoleDto() != null)
                {
                    if (GetMyHoleDto().DeleteStatus == 1)
                    {
                        returnInt = true;
                    }
                }
                break;
            default:
                break;
        }
        return returnInt;
    }
    public RoomProductDto GetMyProductDto()
    {
        return ShareMethods.GetProductDataByGUID(myProGUID);
    }
    public RoomWallDoorDto GetMyDoorDto()
    {
        return ShareMethods.searchDoorFromData(myProGUID);
    }
    public RoomWallWindowDto GetMyWinDto()
    {
        return ShareMethods.searchWindowFromData(myProGUID);
    }
    public RoomWallHoleDto GetMyHoleDto()
    {
        return ShareMethods.searchHoleFromData(myProGUID);
    }

    /// <summary>
    /// Falls back to "floor" when dtoParms is null, which is the same as getTag's default.
    /// </summary>
    public string parentTag
    {
        get
        {
            if (dtoParms != null)
            {
                return TypeManager.getTag(dtoParms.proSort);
            }
            return "floor";
        }
    }

	void Start () {
	}
	
	//require Inspector set trigger
    private void OnTriggerEnter(Collider other)
    {
        // Substring match is case-sensitive, so a collider named "wall" is not skipped.
        if (other.name.Contains("Wall") || other.name.Contains("Floor"))
        {
            return;
        }

        if (dtoParms != null)
        {
            if (dtoParms.proSort == ProduceSortList.defaultShiPinID || dtoParms.proSort == ProduceSortList.defaultChuangLianID)
            {
                return;
            }
        }

        // Only colliders tagged "player" that carry a FurnitureInfo3D count as overlaps.
        if (other != null && other.CompareTag("player"))//player为特定家具的tag
        {
            FurnitureInfo3D fifOther = other.GetComponent<FurnitureInfo3D>();
            if (fifOther == null)
            {
                return;
            }

            if (fifOther.dtoParms != null)
            {
                if (fifOther.dtoParms.proSort == ProduceSortList.defaultShiPinID || fifOther.dtoParms.proSort == ProduceSortList.defaultChuangLianID)
                {
                    return;
                }
            }

            // The flag is static, so one overlap anywhere sets it for every instance.
            CHouse3D_Drag.isTriggerStay = true;
            // A null dtoParms is treated as not a ShiPin sort here.
            if (dtoParms == null || dtoParms.proSort != ProduceSortList.defaultShiPinID)
            {
                CHouse3D_Drag.setObjectColorWithChild(furniture, CHouse3D_Drag.overColor);
                // Entries are not checked for duplicates, so repeated enters from the same piece
                // add it more than once.
                currentOverlapFurs.Add(fifOther.furniture);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.name.Contains("Wall") || other.name.Contains("Floor"))
        {
            return;
        }

        if (dtoParms != null)
        {
            if (dtoParms.proSort == ProduceSortList.defaultShiPinID || dtoParms.proSort == ProduceSortList.defaultChuangLianID)
            {
                return;
            }
        }

        if (other != null && other.CompareTag("player"))
        {
            FurnitureInfo3D fifOther = other.GetComponent<FurnitureInfo3D>();

            if (fifOther == null)
            {
                return;
            }

            if (fifOther.dtoParms != null)
            {
                if (fifOther.dtoParms.proSort == ProduceSortList.defaultShiPinID || fifOther.dtoParms.proSort == ProduceSortList.defaultChuangLianID)
                {
                    return;
                }
            }
            
            // Clears the shared flag and the red colour only when currentOverlapFurs holds no
            // other overlaps. Every copy of the leaving object goes, and so do pieces since
            // destroyed or hidden, which send no exit.
            currentOverlapFurs.RemoveAll(fur => fur == null || fur == fifOther.furniture || !fur.activeInHierarchy);
            if (currentOverlapFurs.Count == 0)
            {
                CHouse3D_Drag.isTriggerStay = false;

                CHouse3D_Drag.setObjectColorWithChild(furniture, CHouse3D_Drag.cWhite);
            }
            // The other piece's BoxCollider is turned off, so it raises no more trigger messages
            // until something turns it back on.
            fifOther.GetComponent<BoxCollider>().enabled = false;
        }
    }
}
