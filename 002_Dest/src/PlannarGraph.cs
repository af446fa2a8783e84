/*
 * Stores a 2D graph as {x, y} vertices, a dense 0/1 adjacency matrix, an edge list and a
 * per-vertex label. decomposeSubGraph finds connected components by depth-first search and copies
 * each into a SubPlannarGraph. embedding then gets each component's faces from
 * GraphEmbedder.planarDual, rewrites their vertex indices to labels and drops the face chosen as
 * the outer one by shoelace area.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Line {
    public int startindex { get; set; }
    public int endindex { get; set; }
}

public class PlannarGraph : MonoBehaviour {
    private List<int> label;
    private List<List<int>> adjMatrix;
    private List<List<float>> vertexes;
    private List<List<int>> edges;
    public List<SubPlannarGraph> subGraphSet;
    public List<List<int>> faces;
    public PlannarGraph() {
        subGraphSet = new List<SubPlannarGraph>();
        vertexes = new List<List<float>>();
        edges = new List<List<int>>();
        adjMatrix = new List<List<int>>();
        label = new List<int>();
    }

    public void setLabel(int v, int l) {
        label[v] = l;
    }

    public int getLabel(int v) {
        return label[v];
    }

    public bool existsEdge(int from, int to) {
        return adjMatrix[from][to] == 1;
    }

    public int size() {
        return adjMatrix.Count;
    }

    public void addEdge(int from, int to) {
        // Because the matrix is set in both directions, edges gets one entry per unordered pair,
        // and repeated calls add nothing.
        if(!existsEdge(from, to)) {
            List<int> edge = new List<int>();
            edge.Add(from);
            edge.Add(to);
            edges.Add(edge);
        }

        adjMatrix[from][to] = 1;
        adjMatrix[to][from] = 1;
    }

    public void addVertex(float a, float b) {
        // add XY Vertex
        List<float> vertex = new List<float>();
        vertex.Add(a);
        vertex.Add(b);
        vertexes.Add(vertex);
        // トポロジー構築
        int size = vertexes.Count;
        // Every existing row is rebuilt as zeros at the new length, which is why edges must be
        // added after all vertices.
        for(int i = 0 ; i < adjMatrix.Count ; i++) {
            adjMatrix[i] = new List<int>();
            for(int j = 0; j < size ; j++) {
                adjMatrix[i].Add(0);
            }
        }
        List<int> addVertex = new List<int>();
        for(int i = 0 ; i < size ; i++) {
            addVertex.Add(0);
        }
        adjMatrix.Add(addVertex);
        // A new vertex's label is its own index.
        label.Add(size - 1);
    }

    private void dfsCCD(List<bool> used, List<int> result, int v) {
        // Recursive depth-first search over the matrix row; result receives the component in visit
        // order, and the recursion can go as deep as the vertex count.
        used[v] = true;
        result.Add(v);
        for(int i = 0 ; i < adjMatrix.Count ; i++) {
            if(adjMatrix[v][i] == 1 && !used[i]) {
                dfsCCD(used, result, i);
            }
        }
    }

    private float calcArea(List<List<float>> vertices) {
        // shoelace method
        // 0番目の位置は既定なので飛ばす。
        int i = 1;
        if(vertices.Count > 1 && vertices[0].Count >= 1 && vertices[1].Count > 0) {
            // For the unit square (0,0), (1,0), (1,1), (0,1) the terms are 0, 0, 1 and 1, so the
            // area is 2 / 2 = 1; fewer than two vertices give 0.
            float area = vertices[0][1] * (vertices[vertices.Count - 1][0] - vertices[1][0]); // A_0 (X_{n-1} - X_1)
            for (; i < vertices.Count; ++i) {
                // A_i (X_{i-1} - X_{i+1 mod n})
                area += vertices[i][1] * (vertices[i - 1][0] - vertices[(i + 1)%vertices.Count][0]);
            }
            return Mathf.Abs(area / 2);
        }
        return 0;
    }

    private float calcAreaByVertexIndices(List<int> indices) {
        List<List<float>> vertices = new List<List<float>>();
        for (int i = 0; i < indices.Count; ++i) {
            vertices.Add(vertexes[indices[i]]);
        }
        return calcArea(vertices);
    }

    public void decomposeSubGraph() {
        List<bool> used = new List<bool>();
        for(int i = 0 ; i < adjMatrix.Count ; i++) used.Add(false);
        for(int i = 0 ; i < adjMatrix.Count ; i++) {
            if(!used[i]) {
                List<int> result = new List<int>();
                // Local index j in the new subgraph stands for vertex result[j] of this graph.
                dfsCCD(used, result, i);
                SubPlannarGraph addSubGraph = new SubPlannarGraph();
                for(int j = 0 ; j < result.Count ; j++) {
                    // label is zero-filled first so setLabel can write index j before addVertex
                    // adds that vertex. addVertex appends its own entries after these, and
                    // getLabel never reads them for j below result.Count.
                    addSubGraph.label.Add(0);
                }
                for(int j = 0 ; j < result.Count ; j++) {
                    addSubGraph.setLabel(j, getLabel(result[j]));
                    // Coordinates are looked up through the label, which equals result[j] unless
                    // setLabel changed it.
                    addSubGraph.addVertex(vertexes[getLabel(result[j])][0], vertexes[getLabel(result[j])][1]);
                }
                for(int j = 0 ; j < result.Count ; j++) {
                    // Edges are copied only after all vertices exist. Each pair is seen in both
                    // orders, and addEdge's existence check keeps one edges entry per pair.
                    for(int k = 0 ; k < result.Count ; k++) {
                        if(existsEdge(result[j], result[k])) {
                            addSubGraph.addEdge(j, k);
                        }
                    }
                }
                subGraphSet.Add(addSubGraph);
            }
        }
    }

    public void embedding() {
        // Each call appends a fresh set of components to subGraphSet.
        decomposeSubGraph();
        GraphEmbedder ge = new GraphEmbedder();
        foreach(SubPlannarGraph spg in subGraphSet) {
            if(spg.edges.Count >= 3 && spg.vertexes.Count >= 3) {
                spg.faces = ge.planarDual(spg.edges, spg.vertexes);
                // 部分グラフに外側のFaceが混ざっていることがあれば消す。
                // 最小閉路が1であれば外周が無い状態
				if (spg.faces.Count <= 1) {
					spg.faces.Clear();
				}
				if(spg.faces.Count > 0) {
					// もっとも広いFaceは外側のFace
					int maxAreaIndex = 0;
					float maxArea = 0;
					int maxEdgesCount = 0;
					// 外周と同エリアの場合、辺の数が多い方を外周として認識する
					for (int i = 0; i < spg.faces.Count ; i++) {
						// Face indices are rewritten in place from subgraph-local indices to
						// labels, so the area checks read this graph's vertexes.
						List<int> face1 = spg.faces[i];
						for(int j = 0 ; j < face1.Count ; j++) {
							face1[j] = spg.getLabel(face1[j]);
						}
						if(calcAreaByVertexIndices(face1) > maxArea) {
							maxArea = calcAreaByVertexIndices(face1);
							maxAreaIndex = i;
							maxEdgesCount = face1.Count;
						}
						// 外周候補判定
						if(Mathf.Abs(calcAreaByVertexIndices(face1) - maxArea) < 0.5f
							&& maxEdgesCount < face1.Count) {
							// A face within 0.5 of the current maximum area that has more vertices
							// takes over. After a face of area 4.3 with 4 vertices, one of area
							// 4.0 with 6 vertices wins, because 0.3 < 0.5 and 4 < 6.
							maxArea = calcAreaByVertexIndices(face1);
							maxAreaIndex = i;
							maxEdgesCount = face1.Count;
						}
					}
					spg.faces.RemoveAt(maxAreaIndex);
				}
            }
        }
    }


}
