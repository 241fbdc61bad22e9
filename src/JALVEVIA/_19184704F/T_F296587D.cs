/*
 * Starts a chosen song on the scene's light-show player when this widget starts, skipping indexes
 * outside 0..NumSongs-1, and copies this widget's loop flag onto the player.
 */
namespace JALVEVIA._19184704F {
public class T_F296587D : _169E4A3E.T_5CE5BCCD
{
	    public int song { get; set; }
	    bool m_loop = true;
	    public bool loop {
		    get{return m_loop;}
		    set {m_loop = value;}
	    }
	    public override void Started ()
	    {
		    base.Started ();
		
		    if (T_3C522AE5.s_instance!=null)
		    {
			    if (song >= 0 && song < T_3C522AE5.s_instance.NumSongs)
			    {
				    T_3C522AE5.s_instance.StartSong (song);
			    }
                if (T_3C522AE5.s_instance.m_loop != loop)
                {
                    T_3C522AE5.s_instance.m_loop = loop;
                }
		    }
	    }
    }
}
