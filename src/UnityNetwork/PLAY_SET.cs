namespace UnityNetwork {
	/// <summary>
	/// One taken seat in the hall, as kept in playShareData.play_seat: table and seat are 1-based.
	/// </summary>
	public class PLAY_SET
	{
			public int playset_nm;		// table number
			public int playset_pos;		// seat number
			public string niName;
			public int playset_id;
	}
}
