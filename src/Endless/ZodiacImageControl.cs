/*
 * Receives a zodiac number and calls ShowButton, whose body is empty; the switch on numbers 1 to
 * 12 takes no action in any case.
 */
using UnityEngine;

namespace Endless {
	public class ZodiacImageControl : MonoBehaviour {



		void Awake () {


		}

		public void ShowZodiacImage (int num) {

			ShowButton();
			
			switch(num) {

				case 1		: break;
				case 2		: break;
				case 3		: break;
				case 4		: break;
				case 5		: break;
				case 6		: break;
				case 7		: break;
				case 8		: break;
				case 9		: break;
				case 10		: break;
				case 11		: break;
				case 12		: break;


				
			}
			
		}

		private void ShowButton () {

		}
	}
}
