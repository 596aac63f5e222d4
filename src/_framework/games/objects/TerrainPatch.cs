/*
 * Builds one flat square terrain tile as a Unity mesh with a matching collider, and keeps every
 * live tile in the static Patches list. The constructor turns a patch grid coordinate into a world
 * position and creates a GameObject with filter, renderer and collider. It then runs CreateGrid,
 * CreateMesh and UpdateMesh in that order, because each step reads the lists the one before it
 * filled. Odd rows are shifted half a spacing and carry one extra vertex, which gives a staggered
 * triangle layout. Destroy releases the mesh, material, components and object, then drops the tile
 * from Patches.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace _framework.games.objects
{
	public class TerrainPatch
	{
		/// <summary>
		/// Size is the vertex count of an even row. A patch spans (49-1)*3 = 144 world units, the
		/// same 144 used to clamp odd rows and scale UVs.
		/// </summary>
		public const int Size = 49;
		public static List<TerrainPatch> Patches {get;set;}
		public UnityEngine.Vector2 Offset {get;set;}
		private List<UnityEngine.Vector3> vertices = new List<UnityEngine.Vector3>();
		private List<UnityEngine.Vector2> uvs = new List<UnityEngine.Vector2>();
		private List<int> triangles = new List<int>();
		// spacing between vertices
		public const float Spacing = 3f;
		private const float MAX_HEIGHT = 15f;
		
		// mesh object 
		private UnityEngine.GameObject meshObject;
		private UnityEngine.MeshFilter meshFilter;
		private UnityEngine.Mesh mesh;
		private UnityEngine.Material material;
		private UnityEngine.MeshCollider meshCollider;
		
		private UnityEngine.Vector3 position;

		public TerrainPatch (UnityEngine.Vector3 pos)
		{
		
			// The first constructor call creates the list. A patch joins it only after its mesh is
			// built.
			if(Patches == null)
			{
				Patches = new List<TerrainPatch>();
			}

			this.Offset = new Vector2(pos.x, pos.z);

			this.Position = pos;

			// apply a material
			this.material = UnityEngine.Resources.Load("m_uvtest") as UnityEngine.Material;
			
			// create the mesh object
			this.meshObject = new UnityEngine.GameObject("Mesh");
			this.meshObject.AddComponent<MeshFilter>();
			this.meshObject.AddComponent<MeshRenderer>();
			this.meshObject.AddComponent<MeshCollider>();
			this.meshObject.transform.position = position;
			
			this.meshCollider = this.meshObject.GetComponent<MeshCollider>();
			this.meshFilter = this.meshObject.GetComponent<MeshFilter>();
			
			this.CreateGrid();
			this.CreateMesh();
			this.UpdateMesh();

			TerrainPatch.Patches.Add(this);
		}
		
		/// <summary>
		/// The setter scales x and z by the patch width, so grid (2,0,1) becomes world (288,0,144).
		/// y is kept as given.
		/// </summary>
		public UnityEngine.Vector3 Position {get{return this.position;} set{this.position = new Vector3(value.x*(Size-1)*Spacing, value.y, value.z*(Size-1)*Spacing);}}
		
		public static float PatchSize {get{return (Size - 1) * Spacing;}}
		
		private void CreateGrid()
		{

			this.vertices.Clear();
			this.uvs.Clear();
			int i;
			int j;
			float curHeight;
			
			// halfSize is 72, so the vertices run from -72 to +72 on both axes around the object's
			// position.
			float halfSize = (Size - 1) * Spacing / 2;



			for(i = 0; i < Size; i++ )
			{
				// offset every other line to create hexagons
				if((i%2 == 0))
				{
					for( j = 0 ; j < Size ; j++ )
					{
						curHeight = 0;
						vertices.Add(new UnityEngine.Vector3(( j * Spacing ) - halfSize, curHeight, (i * Spacing) - halfSize));
						// UVs are grid offset divided by 144, so they run from 0 to 1 across the
						// patch.
						float uv_x = j*Spacing/144.0f;
						float uv_y =i*Spacing/144.0f;
					
						uvs.Add (new UnityEngine.Vector2(uv_x, uv_y));

					}
				}
				else 
				{
					// iterates one more time on odd rows, clamping the half-offset points to the patch edges
					for( j = 0 ; j <= Size; j++ )
					{
						// j=0 gives -1.5, clamped to 0, and j=49 gives 145.5, clamped to 144. Odd
						// rows therefore have 50 vertices, with both ends on the patch edge.
						float rowSpacing = ((j * Spacing) - (Spacing/2));
						if (rowSpacing < 0) rowSpacing = 0;
						if (rowSpacing > 144) rowSpacing = 144;

						

						curHeight = 0;

						vertices.Add(new UnityEngine.Vector3(rowSpacing - halfSize, curHeight, (i * Spacing) - halfSize));

						float uv_x = rowSpacing/144.0f;
						float uv_y = i * Spacing/144.0f;
					
						uvs.Add (new UnityEngine.Vector2(uv_x,uv_y));
					}
				}
			}
		}

		private void CreateMesh()
		{

			triangles.Clear();
			int vertexAt = 0;
			// uses the above grid vertices to create the triangles of each row
			for( int depth = 0; depth < Size - 1; depth++ )
			{
				
				// vertexAt is the current vertex of this row. From an even row, the same column of
				// the next row is vertexAt+Size; from an odd row, which has one more vertex, it is
				// vertexAt+Size+1.
				if(depth%2 == 0)
				{
					for( int col = 0; col < Size; col++ )
					{
						triangles.Add (vertexAt);
						triangles.Add (vertexAt + Size);
						triangles.Add (vertexAt + Size + 1);
					
						// don't create a triangle going back through all the vertices
						if ( col < (Size - 1  ))
						{
							triangles.Add (vertexAt);
							triangles.Add (vertexAt + Size + 1);
							triangles.Add (vertexAt + 1);
						}
					
						vertexAt++;
					}
				}
				// offset odd rows for hexagon shape
				else 
				{
					
					for( int col = 0; col < Size; col++ )
					{
						triangles.Add (vertexAt);
						triangles.Add (vertexAt + Size + 1);
						triangles.Add (vertexAt + 1);
					
						if ( col < (Size - 1 ))
						{
							triangles.Add (vertexAt+ 1);
							triangles.Add (vertexAt + Size + 1);
							triangles.Add (vertexAt + Size + 2);
						}
					
						vertexAt++;
					}
					
					// Skips the odd row's 50th vertex so vertexAt lands on the start of the next
					// even row.
					vertexAt++;
				}
			}
		}
		
		private void UpdateMesh()
		{
			// create the mesh using the lists generated above
			this.mesh = new UnityEngine.Mesh();
			this.mesh.vertices = vertices.ToArray();
			this.mesh.uv = uvs.ToArray();
			this.mesh.uv1 = uvs.ToArray();
			this.mesh.triangles = triangles.ToArray();
			
			this.mesh.RecalculateNormals();
	
			// assign the mesh to the filter
			this.meshFilter.mesh = mesh;
			// The collider shares the render mesh, so collisions match the drawn surface.
			this.meshCollider.sharedMesh = mesh;
			
			// assign the material
			this.meshObject.renderer.sharedMaterial = this.material;
			// Reading renderer.material creates a per-object material copy, which Destroy later
			// releases.
			this.meshObject.renderer.material.mainTextureScale = new UnityEngine.Vector2(4.8f, 4.8f);

		
		}
		
		public void Destroy()
		{

		
			vertices.Clear();
			uvs.Clear();
			triangles.Clear();
			
			// destroy mesh objects
			UnityEngine.Object.Destroy( this.meshFilter.mesh);
			UnityEngine.Object.Destroy(this.meshCollider.sharedMesh);
			UnityEngine.Object.Destroy(this.mesh);
			UnityEngine.Object.Destroy(this.meshObject.renderer.material);
			UnityEngine.Object.Destroy(this.meshCollider);
			UnityEngine.Object.Destroy(this.meshFilter);
			UnityEngine.Object.Destroy( this.meshObject);

			// remove from patches
			TerrainPatch.Patches.Remove(this);
		}
	}
}
