using UnityEngine;

// A view whose pages are its child objects, in order; only the current page is active.
public class UIPagedView : MonoBehaviour {

	int totalPages;
	int currentPage;

	public int TotalPages {
		get { return totalPages; }
		set {
			totalPages = value;
			gotoPage( currentPage );
		}
	}

	public void gotoPage( int page ) {
		currentPage = page;
		int i = 0;
		foreach ( Transform child in transform ) {
			if ( i >= totalPages ) break;
			child.gameObject.SetActive( i == currentPage );
			i++;
		}
	}
}
