/*
 * Holds one connected component copied by PlannarGraph.decomposeSubGraph: {x, y} vertices, a dense
 * 0/1 adjacency matrix, an edge list, and labels mapping each local vertex to its index in the
 * parent graph. The fields are public so the parent can pre-fill label and store the faces it
 * computes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubPlannarGraph : MonoBehaviour {
    public List<List<int>> adjMatrix;
    public List<List<float>> vertexes;
    public List<List<int>> edges;
    public List<int> label;
    public List<List<int>> faces;
    public SubPlannarGraph() {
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

    public void addVertex(float a, float b) {
        // add XY Vertex
        List<float> vertex = new List<float>();
        vertex.Add(a);
        vertex.Add(b);
        vertexes.Add(vertex);
        // トポロジー構築
        int size = vertexes.Count;
        // As in PlannarGraph, existing rows are rebuilt as zeros, so edges must follow all
        // vertices.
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
        label.Add(size - 1);
    }

    public void addEdge(int from, int to) {
        // Only new pairs reach edges, since the matrix is kept symmetric.
        if(!existsEdge(from, to)) {
            List<int> edge = new List<int>();
            edge.Add(from);
            edge.Add(to);
            edges.Add(edge);
        }

        adjMatrix[from][to] = 1;
        adjMatrix[to][from] = 1;
    }

    public bool existsEdge(int from, int to) {
        return adjMatrix[from][to] == 1;
    }
}
