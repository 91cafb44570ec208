using UnityEngine;
using System;
using System.Collections.Generic;
using PathologicalGames;

public class DungeonGenerator : Singleton<DungeonGenerator> {
	//The width of each wall piece, in Unity Unit distance
	public float wallWidth = 0;
	
	//Current conceptual dungeon length
	float currentLength = 0;
	
	//INTERNAL: Used to ensure we dont have repetition in consecitive wall pieces
	WorldDefinition.SetPiece lastSetPiece;
	
	//List of all walls spawned in for Endless
	List<DungeonWall> walls = new List<DungeonWall>();
	// Use this for initialization
	void Start () {
	}

	void Update() {
		float playerX = Singleton<LevelManager>.Instance.player.transform.position.x;
		
		//Dungeon clean up for Endless run
		if (Singleton<LevelManager>.Instance.IsEndless()) {
			//Need to delete walls behind us
			for (int i = 0; i < walls.Count; i++) {
				DungeonWall wall = walls[i];
				// Walls more than 30 units behind the player go back to the pool, at most one per
				// frame since the loop returns after a removal.
				if (wall.transform.position.x + 30 < playerX) {
					//Clean it up - re-enter pool
					PoolManager.Pools["Walls"].Despawn(wall.transform);
					walls.RemoveAt(i);
					return;
				}
			}
			
			// Keeps a wall ahead by adding one when the player comes within 30 units of the last
			// wall; this assumes at least one wall exists.
			if (playerX > walls[walls.Count - 1].transform.position.x - 30) {
				AddWall();
			}
		}
	}
	
	//Generates walls off screen
	public void GenerateWalls(float dungeonLength) {
		//Use World Definition file seed to ensure consecitive runs are the same
		UnityEngine.Random.seed = Singleton<LevelManager>.Instance.levelDefinition.name.GetHashCode();
		currentLength = 0;
		
		// The last wall may run past dungeonLength, because placement stops only once the length
		// is reached.
		while(currentLength < dungeonLength) {
			AddWall();
		}
		UnityEngine.Random.seed = Environment.TickCount; //Restore after we are done.
	}
	
	void AddWall() {
			//Consider weighted set pieces for generation
			List<WorldDefinition.SetPiece> choices = new List<WorldDefinition.SetPiece>(Singleton<LevelManager>.Instance.levelDefinition.worldDefinition.setPieces);
			
			//Remove anything from choices that this wont allow
			if (lastSetPiece != null && !lastSetPiece.allowContiguous) {
				choices.Remove(lastSetPiece);
			}

			int weightTotal = 0;
			foreach(WorldDefinition.SetPiece w in choices) {
				// Weights are scaled by 10 and floored, so a weight below 0.1 adds nothing to the
				// total.
				weightTotal += Mathf.FloorToInt(10 * w.weight); //Percentage chance to select
			}

			int random = UnityEngine.Random.Range(0, weightTotal);
			int cumulative = 0;
			
			//Now select the set piece we are going to place
			foreach(WorldDefinition.SetPiece setPiece in choices) {
				cumulative += Mathf.FloorToInt(10 * setPiece.weight);
				
				if (random < cumulative) {
					PlaceSetPiece(setPiece);
					return;
				}
			}
	}
	
	void PlaceSetPiece(WorldDefinition.SetPiece setPiece) {
		Transform t = PoolManager.Pools["Walls"].Spawn(setPiece.prefab.transform);
		
		t.SetParent(transform);
		t.rotation = Quaternion.identity;
		
		t.position = new Vector3(transform.position.x + currentLength, transform.position.y, transform.position.z); 
		
		DungeonWall dw = t.GetComponent<DungeonWall>();
		
		// The next wall starts where this one ends, using the wall's own size.
		currentLength += dw.size; 
		lastSetPiece = setPiece;
		walls.Add(dw);
	}
}
