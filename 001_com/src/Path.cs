/*
 * Holds a race track's waypoints in static fields that the rest of the game reads. Start collects
 * this object's children, orders them by their PathElement number and adds their positions to a
 * spline. The static lookups only work after that Start has run. FrontPoint and GetNearestPoint
 * each examine just three waypoints: the one at id and its neighbours on either side, wrapping
 * across the ends of the loop. Each returns the winner as a PathInfo.
 */
using UnityEngine;
using com.branevia.math.spline;

public class Path : MonoBehaviour {
	/// <summary>
	/// Static, so every Path instance shares these and whichever Start runs last fills them.
	/// </summary>
	public static Transform[] points;
	public bool hidePoints;
	public static Spline<Vector3> spline;
	
	void Start(){
		points = new Transform[this.transform.GetChildCount()];
		spline = new Spline<Vector3>( points.Length );
		// Outer index i is the wanted number, and the inner scan looks for the child whose
		// PathElement.number equals i. Points and spline therefore follow that numbering, not
		// hierarchy order, at the cost of children-squared component lookups.
		for(int i=0; i<this.transform.GetChildCount(); i++){
			for(int j=0; j<this.transform.GetChildCount();j++){
				PathElement pElement = (PathElement)this.transform.GetChild(j).GetComponent("PathElement");
				
				if(pElement.number == i){
				   points[i] = this.transform.GetChild(j);
				   spline.AddPoint(points[i].position);
				}
			}
			if(hidePoints)
				points[i].renderer.enabled = false;
			
			
		}
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Wraps an index past the end back to the start; with 10 points, ID 11 becomes 1.
	/// </summary>
	public static Transform ByID(int ID){
		// Wraps only once, so ID must stay below twice the point count.
		if(ID >points.Length-1)
			ID-=points.Length;
		return points[ID];		
	}

	public static PathInfo FrontPoint(Vector3 car, int id){

		// Compared against squared distances, so waypoints farther than about 316 units (the root
		// of 100000) are never picked; if none qualifies, index stays 0.
		float dist = 100000;

		int index = 0;
		// The previous neighbour of waypoint 0 is the last waypoint, which closes the loop.
		if(id == 0){
						
			if( Vector3.SqrMagnitude(car-points[points.Length-1].transform.position) < dist){				

				Vector3 cross = Vector3.Cross(points[points.Length-1].transform.right,car-points[points.Length-1].transform.position);
				// Keeps a waypoint only if the car lies behind it. With right (1,0,0) and the car
				// offset (0,0,-2), cross.y is 2, so the waypoint is accepted.
				if(cross.y > 0){
					index = points.Length-1;
					dist = Vector3.SqrMagnitude(car-points[points.Length-1].transform.position);
				}
			}
		}else{
			
			if( Vector3.SqrMagnitude(car-points[(id-1)].transform.position ) < dist){
				
				Vector3 cross = Vector3.Cross(points[(id-1)].transform.right,car-points[(id-1)].transform.position);	
				if(cross.y > 0){
					index = id-1;
					dist = Vector3.SqrMagnitude(car-points[(id-1)].transform.position);
					
				}

			}
		}
		
		// Candidates are tested previous, current, next with a strict less-than, so on a tie the
		// earlier candidate stays.
		if( Vector3.SqrMagnitude(car-points[id].transform.position ) < dist){
			
			Vector3 cross = Vector3.Cross(points[id].transform.right,car-points[id].transform.position);	
			if(cross.y > 0){
				index = id;
				dist = Vector3.SqrMagnitude(car- points[id].transform.position);
			}
		}	
		
		if(id == (points.Length-1) ){
			
			if(Vector3.SqrMagnitude(car-points[0].transform.position ) < dist){
				
				Vector3 cross = Vector3.Cross(points[0].transform.right,car-points[0].transform.position);	
				
				if(cross.y > 0){
					index = 0;
					dist = Vector3.SqrMagnitude(car-points[0].transform.position);
				}
			}
			
		}else{
			
			if( Vector3.SqrMagnitude(car-points[id+1].transform.position ) < dist){
				
				Vector3 cross = Vector3.Cross(points[id+1].transform.right,car-points[id+1].transform.position);					
				
				if(cross.y > 0){
					index = id+1;
					dist = Vector3.SqrMagnitude(car-points[id+1].transform.position);
				}
			}
		}

		return new PathInfo(){transform = points[index],ID = index, size = points.Length, location = 0};
	}
	
	
	/// <summary>
	/// Same three-candidate search as FrontPoint but without the side test; before Start has filled
	/// points it returns a default PathInfo.
	/// </summary>
	public static PathInfo GetNearestPoint(Vector3 car, int id){
		if(points == null)
			return new PathInfo();

		float dist = 100000;
		int index = 0;

			if(id == 0){
				if( Vector3.SqrMagnitude(car-points[points.Length-1].transform.position) < dist){				
						index = points.Length-1;
						dist = Vector3.SqrMagnitude(car-points[points.Length-1].transform.position);
				}
			}else{
				if( Vector3.SqrMagnitude(car-points[(id-1)].transform.position ) < dist){
						index = id-1;
						dist = Vector3.SqrMagnitude(car-points[(id-1)].transform.position);
				}
			}

			if( Vector3.SqrMagnitude(car-points[id].transform.position ) < dist){
							index = id;
							dist = Vector3.SqrMagnitude(car- points[id].transform.position);
				
			}	

			if(id == (points.Length-1) ){
				
				if(Vector3.SqrMagnitude(car-points[0].transform.position ) < dist){
						index = 0;
						dist = Vector3.SqrMagnitude(car-points[0].transform.position);
				}
				
			}else{
				
				if( Vector3.SqrMagnitude(car-points[id+1].transform.position ) < dist){
						index = id+1;
						dist = Vector3.SqrMagnitude(car-points[id+1].transform.position);
				}
			}
		
		// Initializer members are evaluated in order, so projectedPoint is read after
		// ProjectionRatio has run for this index.
		return new PathInfo(){transform = points[index],ID = index, size = points.Length
			                  , location = spline.ProjectionRatio(car,index), centerPoint = spline.projectedPoint };
		
	}
	
}
