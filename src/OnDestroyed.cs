// Called by TimeDestroyer when its delay has run out and it destroys its object.
public delegate void OnDestroyed();
