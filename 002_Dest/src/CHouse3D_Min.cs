/*
 * Holds the geometry and placement helpers for the 3D house. OnWallLineJoint keeps four LineJoint
 * segments, and each of its side checks compares a segment's begin and end on one axis, then
 * stores the result in that segment's isShow flag as well as returning it. LineJoint is a
 * begin-to-end segment with a midpoint, a length and setters that copy values in. TypeManager has
 * two jobs: getTag turns a ProduceSortList value into a surface tag, and checkType decides whether
 * a value may be placed on a surface tag, using a second tag when the first is "furniture".
 * WallMeshInfo is a Unity component that only carries a list of points.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



#region on wall line
public class OnWallLineJoint
{
    /// <summary>
    /// Chooses the axis the checks use: when true, up and down compare y and left and right always
    /// pass; when false, up and down compare z and left and right compare x.
    /// </summary>
    public bool onWall = false;
    public Bounds bounds;
    /// <summary>
    /// All four are created in the constructor, so they are non-null unless a caller replaces them.
    /// </summary>
    public LineJoint up, down, left, right;

    public OnWallLineJoint()
    {
        up = new LineJoint();
        down = new LineJoint();
        left = new LineJoint();
        right = new LineJoint();
    }

    /// <summary>
    /// Writes up.isShow as a side effect, so calling the check also changes whether the segment
    /// shows. On a wall, begin.y 1 and end.y 2.5 give true; equal values give false and hide it.
    /// </summary>
    public bool upInBounds()
    {
        bool res;
        if (onWall == true)
        {
            res = up.begin.y < up.end.y;
        }
        else
        {
            res = up.begin.z < up.end.z;
        }

        up.isShow = res;
        return res;
    }

    /// <summary>
    /// Mirror of upInBounds with a strict greater-than, so a segment with equal begin and end on
    /// the tested axis is hidden.
    /// </summary>
    public bool downInBounds()
    {
        bool res;
        if (onWall == true)
        {
            res = down.begin.y > down.end.y;
        }
        else
        {
            res = down.begin.z > down.end.z;
        }

        down.isShow = res;
        return res;
    }

    /// <summary>
    /// Off a wall the segment must run toward smaller x, e.g. begin.x 3 and end.x 1 give true;
    /// equal x gives false.
    /// </summary>
    public bool leftInBounds()
    {
        bool res = false;
        if (onWall == true)
        {
            res = true;
        }
        else
        {
            res = left.begin.x > left.end.x;
        }

        left.isShow = res;
        return res;
    }

    /// <summary>
    /// Off a wall the segment must run toward larger x; this is the opposite test to leftInBounds.
    /// </summary>
    public bool rightInBounds()
    {
        bool res = false;
        if (onWall == true)
        {
            res = true;
        }
        else
        {
            res = right.begin.x < right.end.x;
        }

        right.isShow = res;
        return res;
    }
}
#endregion on wall line

#region norm data
/// <summary>
/// A segment between two points. It starts visible with no label.
/// </summary>
public class LineJoint
{
    public bool showLabel = false;
    public bool isShow = true;
    public Vector3 begin;
    public Vector3 end;

    /// <summary>
    /// Both ends at zero give a zero length and a zero center.
    /// </summary>
    public LineJoint()
    {
        begin = Vector3.zero;
        end = Vector3.zero;
    }

    public LineJoint(Vector3 b, Vector3 e)
    {
        begin = b;
        end = e;
        showLabel = false;
    }

    public LineJoint(Vector3 b, Vector3 e, bool showlabel)
    {
        begin = b;
        end = e;
        showLabel = showlabel;
    }


    /// <summary>
    /// Midpoint found as half the difference plus end; begin (4,0,2) and end (0,0,0) give (2,0,1).
    /// </summary>
    public Vector3 center
    {
        get
        {
            float x = (begin.x - end.x) / 2 + end.x;
            float y = (begin.y - end.y) / 2 + end.y;
            float z = (begin.z - end.z) / 2 + end.z;
            return new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// Distance does not depend on direction and is never negative; swapping begin and end gives
    /// the same value.
    /// </summary>
    public float length
    {
        get
        {
            return Vector3.Distance(begin, end);
        }
    }

    public void setValue(Vector3 b, Vector3 e, bool showlabel)
    {
        begin = b;
        end = e;
        showLabel = showlabel;
    }

    /// <summary>
    /// Copies begin, end and showLabel from line but leaves isShow as it was; a null line throws
    /// NullReferenceException.
    /// </summary>
    public void setValue(LineJoint line)
    {
        begin = new Vector3(line.begin.x, line.begin.y, line.begin.z);
        end = new Vector3(line.end.x, line.end.y, line.end.z);
        showLabel = line.showLabel;
    }
}
#endregion norm data
/// <summary>
/// Static rules that pair product sorts with the surface tags they belong to; getTag's output
/// strings are the same ones checkType tests for.
/// </summary>
public class TypeManager
{
    /// <summary>
    /// 判断类型判断，false  不可放置  true 可放置
    /// </summary>
    /// <param name="typeParms"></param>
    /// <param name="tag"></param>
    /// <returns></returns>
    public static bool checkType(ProduceSortList typeParms, string tag, string tag2)
    {
        // Both tags are lowercased, so "Wall" and "WALL" both match; a null tag or tag2 throws
        // NullReferenceException here.
        tag = tag.ToLower();
        tag2 = tag2.ToLower();
        if (tag == "wall" || tag == "wallparent" || tag == "customimage" || tag == "yaoxianfenqu")
        {

            if (typeParms == ProduceSortList.default3DWallParentID || //装饰柜
                typeParms == ProduceSortList.defaultWallDengID ||
                typeParms == ProduceSortList.defaultGuaHuaID ||
                typeParms == ProduceSortList.defaultQiangZhiID ||
                typeParms == ProduceSortList.defaultQiangZhuanID ||
                typeParms == ProduceSortList.defaultMenID ||
                typeParms == ProduceSortList.defaultChuangID ||
                typeParms == ProduceSortList.defaultChuangLianID ||
                typeParms == ProduceSortList.defaultLuoDiChuangID ||
                typeParms == ProduceSortList.defultYangTai ||
                typeParms == ProduceSortList.defaultWallHole ||
                typeParms == ProduceSortList.defaultZhengQiang ||
                typeParms == ProduceSortList.defaultZaoXinQiang ||
                typeParms == ProduceSortList.defaultJiaYing ||
                typeParms == ProduceSortList.defaultTiJiaoXian ||
                typeParms == ProduceSortList.defaultDingXian ||
                typeParms == ProduceSortList.defaultYaoXian ||
                typeParms == ProduceSortList.defaultShiGaoXian
                 )
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tag == "sgxfloor")
        {
            // Only the two sorts named here are accepted on "sgxfloor".
            if (typeParms == ProduceSortList.defaultQiangZhiID || typeParms == ProduceSortList.defaultQiangZhuanID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tag == "floor" || tag == "bodaxianfenqu")
        {
            // defaultZhengQiang is also in the wall and "celling" lists, so checkType accepts it
            // on all three surfaces.
            if (typeParms == ProduceSortList.defaultShiPinID
                || typeParms == ProduceSortList.defaultDiBanID
                || typeParms == ProduceSortList.defaultDiZhuanID
                || typeParms == ProduceSortList.defaultTaiDengID
                || typeParms == ProduceSortList.defaultLuoDiDengID
                || typeParms == ProduceSortList.defaultDiDengID
                || typeParms == ProduceSortList.defaultDiTanID
                || typeParms == ProduceSortList.defaultPinHua
                || typeParms == ProduceSortList.defaultBedID
                || typeParms == ProduceSortList.defaultHuanRaoZhuo
                || typeParms == ProduceSortList.defaultHuanRaoYi
                || typeParms == ProduceSortList.defaultBeddingID
                || typeParms == ProduceSortList.defaultCommon
                || typeParms == ProduceSortList.defaultBoDaXian
                || typeParms == ProduceSortList.defaultZhengQiang
                || typeParms ==ProduceSortList.defaultZhuZi)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tag == "celling")
        {
            // The tag has to be spelled "celling" to match, which is the string getTag returns.
            if (typeParms == ProduceSortList.defaultTianHuaBanID
                || typeParms == ProduceSortList.defaultXiDingDengID
                || typeParms == ProduceSortList.defaultDiaoDengID
                || typeParms == ProduceSortList.defaultDiaoDing
                || typeParms == ProduceSortList.defaultZhengQiang
                || typeParms == ProduceSortList.defaultLiang
                || typeParms == ProduceSortList.defaultDingQi
                || typeParms == ProduceSortList.defaultKouBan)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tag == "ceilingpartitionfloor")
        {
            if (typeParms == ProduceSortList.defaultDiaoDing)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (tag == "furniture")
        {
            // For "furniture" the answer depends on tag2, and each tag2 has a shorter list than
            // the same tag has on its own; any tag2 not listed here gives false.
            if (tag2 == "wall" || tag2 == "wallparent")
            {
                if (typeParms == ProduceSortList.default3DWallParentID || typeParms == ProduceSortList.defaultChuangLianID
                    || typeParms == ProduceSortList.defaultWallDengID)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (tag2 == "floor")
            {
                if (typeParms == ProduceSortList.defaultShiPinID)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (tag2 == "celling")
            {
                if (typeParms == ProduceSortList.defaultTianHuaBanID
                    || typeParms == ProduceSortList.defaultDiaoDengID
                    || typeParms == ProduceSortList.defaultXiDingDengID)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        else if (tag == "customimage" && tag2 == "customimage")
        {
            if (typeParms == ProduceSortList.default3DWallParentID || typeParms == ProduceSortList.defaultWallDengID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        // Any tag not matched above, such as an empty string, is not placeable.
        return false;
    }

    /// <summary>
    /// 获取放置的tag
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string getTag(ProduceSortList type)
    {
        // Sorts not named in the switch fall to "floor", including defaultTiJiaoXian,
        // defaultDingXian, defaultYaoXian and defaultBoDaXian. Example: defaultMenID maps to
        // "wallparent", and checkType(defaultMenID, "wallparent", anything) returns true.
        switch (type)
        {
            case ProduceSortList.defaultMenID:
            case ProduceSortList.defaultChuangID:
            case ProduceSortList.defaultLuoDiChuangID:
            case ProduceSortList.defultYangTai:
            case ProduceSortList.defaultWallHole:
                return "wallparent";
            case ProduceSortList.defaultJiaYing:
            case ProduceSortList.defaultQiangZhuanID:
            case ProduceSortList.defaultQiangZhiID:
            case ProduceSortList.defaultWallDengID:
            case ProduceSortList.default3DWallParentID:
            case ProduceSortList.defaultGuaHuaID:
            case ProduceSortList.defaultChuangLianID:
            case ProduceSortList.defaultZaoXinQiang:
            case ProduceSortList.defaultZhengQiang:
            case ProduceSortList.defaultShiGaoXian:
                return "wall";
            case ProduceSortList.defaultTaiDengID:
            case ProduceSortList.defaultLuoDiDengID:
            case ProduceSortList.defaultDiDengID:
            case ProduceSortList.defaultPinHua:
            case ProduceSortList.defaultBedID:
            case ProduceSortList.defaultDiBanID:
            case ProduceSortList.defaultDiZhuanID:
            case ProduceSortList.defaultShiPinID:
            case ProduceSortList.defaultDiTanID:
            case ProduceSortList.defaultBeddingID:
            case ProduceSortList.defaultHuanRaoZhuo:
            case ProduceSortList.defaultHuanRaoYi:
            case ProduceSortList.defaultCommon:
            case ProduceSortList.defaultZhuZi:
                return "floor";
            case ProduceSortList.defaultDiaoDengID:
            case ProduceSortList.defaultDiaoDing:
            case ProduceSortList.defaultTianHuaBanID:
            case ProduceSortList.defaultLiang:
            case ProduceSortList.defaultDingQi:
            case ProduceSortList.defaultXiDingDengID:
            case ProduceSortList.defaultKouBan:
                return "celling";
            default:
                return "floor";
        }
    }
}
/// <summary>
/// Each component gets its own empty list, which callers fill.
/// </summary>
public class WallMeshInfo : MonoBehaviour
{
    //墙体所在立面上的点，每面只要求逆时针
    //points[0]最下点 
    public List<Vector3> points = new List<Vector3>();
}
