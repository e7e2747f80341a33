namespace CM_MindVision
{
	///<summary> 
	///枚举到的相机信息
	///</summary> 
	public class Class_Camera
	{
		///<summary> 
		///序列号
		///</summary> 
		public string SN = "";
		///<summary> 
		///型号
		///</summary> 
		public string Model = "";

		/// <summary>
		/// Holds a serial and model as decoded from the enumerated device info; both are empty
		/// strings until set.
		/// </summary>
		public Class_Camera()
		{
		}

		public Class_Camera(string _SN)
		{
			SN = _SN;
		}

		public Class_Camera(string _SN, string _Model)
		{
			SN = _SN;
			Model = _Model;
		}
	}
}
