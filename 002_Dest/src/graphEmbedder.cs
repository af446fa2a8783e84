/*
 * Finds the faces of a planar graph. planarDual indexes each edge under its first vertex in adj[0]
 * and its second in adj[1], then extractCycle walks loops, with next choosing at each vertex the
 * edge that GraphMath.compareAngle ranks highest. Each step removes the side of the edge it leaves
 * through, so every edge is walked at most once from each end. Faces come back as vertex-index
 * loops, and isolated vertices come back as one-vertex loops.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class GraphEmbedder: UnityEngine.MonoBehaviour
{
	private int numVertices;
	private int numEdges;
	private List<List<List<List<int>>>> adj;  //存储某个顶点的多维list数组
	private List<List<float>> vertices;
	
	/// <summary>
	/// List.Remove matches by reference here, so the same cell stays in the other endpoint's list.
	/// </summary>
	private void cut(List<int> c, int i) {
		List<List<int>> a = adj[i][c[i]];
		a.Remove(c);
	}
	
	private int next(int a, int b, bool noCut) {
		var c = new List<int>();
		var d = 0;
		int e = 0;
		for (int f = 0; f < 2; f++) {
			if (adj[f][b].Count > 0) {
				c = adj[f][b][0];
				e = f;
				break;
			}
		}
		// b must still have an edge in adj[0] or adj[1]; otherwise c is empty and this index
		// throws.
		d = c[e ^ 1];
		for (int g = 0; g < 2; g++) {
			var h = adj[g][b];
			for (int i = 0; i < h.Count; i++) {
				var j = h[i];
				var k = j[g ^ 1];
				int l = GraphMath.compareAngle(vertices[a], vertices[b], vertices[d], vertices[k]);
				if (l > 0) {
					c = j;
					d = k;
					e = g;
				}
			}
		}
		// With noCut the neighbour is only peeked, and the edge stays available.
		if (noCut) {
			return d;
		}
		if (c != null && c.Count > 0) {
			cut(c, e);
		}
		return d;
	}
	
	//返回一个周期性的多边形（这个多边形圈成点数最多的格子等比例减少的多边形）
	private List<int> extractCycle(int v, int dir) {
		var outList = new List<int>();
		outList.Add (v);//输出数组先把v添加进去
		// With no edge left in this direction, the result is just [v].
		if(adj.Count<=dir || adj[dir].Count <= v || adj[dir][v].Count <=0){
			return outList;
		}
		List<int> c = adj[dir][v][0];//先找顶点 v 上任意一个存在的格子的b端顶点
		cut(c, dir);
		if(c.Count < (dir^1)){
			return outList;
		}
		int d = c[dir^1];
		while (true) {
			while (d != v) {             //沿着格子的边走到下一个顶点若下一个顶点不等于自身，就将其添加到顶点列表
				outList.Add(d);
				d = next(outList[outList.Count - 2], d, false);
			}
			if(adj.Count < 2 ||adj[0].Count <= v|| adj[1].Count <= v ){
				break;
			}
			//若下一个顶点不存在任何顶点，则退出循环
			if (adj[0][v].Count + adj[1][v].Count == 0) {
				break;
			}
			// Compares the turn that closed the loop with the edge next would take from v; a
			// negative result ends the face, otherwise v is added again and the walk continues.
			var a =  outList[outList.Count - 1];
			var b = v;
			var e = outList[0];
			if (outList.Count > 1) {
				e = outList[1];
			}
			var f = next(outList[outList.Count - 1], v, true);
			if (GraphMath.compareAngle(vertices[a]
									, vertices[b]
									, vertices[e]
									, vertices[f]) < 0) {
				break;
			}
			outList.Add(v);
			d = next(outList[outList.Count - 2], v, false);
		}
		return outList;
	}
	
	/// <summary>
	/// True when the second vertex equals the last, e.g. [3,5,7,5]; lists of one element give
	/// false.
	/// </summary>
	private bool shouldGlue(List<int> pcycle, List<int> ncycle) {
		if (ncycle.Count > 1 && ncycle.Count > (ncycle.Count  - 1)) {
			return ncycle[1] == ncycle[ncycle.Count - 1];
		}
		return false;
	}
	
	//根据 cell和 顶点确定对偶图
	public List<List<int>> planarDual(List<List<int>> cells, List<List<float>> positions) {
		vertices = positions;
		numVertices = positions.Count;
		numEdges = cells.Count;
		adj = new List<List<List<List<int>>>>(2); //adj 由两个元素组成，分别按边的起点和终点存储每个顶点的边
		var tempList0 = new List<List<List<int>>>(numVertices);//给adj中加入不同顶点的List
		for(int i=0;i<numVertices;i++){
			List<List<int>> temp = new List<List<int>>();
			tempList0.Add(temp);
		}
		adj.Add(tempList0); //为当前图创建顶点数量的顶点List

		var tempList1 = new List<List<List<int>>>(numVertices);
		for(int i=0;i<numVertices;i++){
			List<List<int>> temp = new List<List<int>>();
			tempList1.Add(temp);
		}
		adj.Add(tempList1);//给adj中加入顶点List

		for (int i = 0; i < numVertices; i++) {
			adj [0] [i] = new List<List<int>>();
			adj [1] [i] = new List<List<int>>();
		}
		
		for (int j = 0; j < numEdges; j++) {        //遍历单张平面的cell数
			var k = cells[j];                      //取出cell的元素 该元素取出来的为一张平面的组成每个cell的最小顶点列表
			// Only k[0] and k[1] are read, e.g. cell [0,1] goes into adj[0][0] and adj[1][1] as
			// one shared list.
			adj[0][k[0]].Add(k);                     //按照cell的单个顶点列表为每个顶点列表加入该cell
			adj[1][k[1]].Add(k);
		}
		
		var l = new List<List<int>>();               //存储结果的顶点列表
		for (int m = 0; m < numVertices; m++) {
			if (adj[0][m].Count + adj[1][m].Count == 0) {
				var n = new List<int>();
				n.Add(m);
				l.Add(n);
			}
		}
		for (int m = 0; m < numVertices; m++) {
			for (int o = 0; o < 2; o++) {
				var p = new List<int>();
				while (adj[o][m].Count > 0) {
					var r = extractCycle(m, o);//找出从该顶点出发的一个环
					// Glued cycles are concatenated into p; otherwise p is emitted and r starts a
					// new loop.
					if (shouldGlue(p, r)) {
						p.AddRange(r);
					} else {
						if (p.Count > 0) {
							l.Add(p);
						}
						p = r;
					}
				}
				if (p.Count > 0) {
					l.Add(p);
				}
			}
		}
		return l;
	}
}
