using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.WindowsCE.Forms;
using Cydevik.CardReader;



namespace Pelbevik.TELVINIA
{
    public delegate void CardReaderEventHandler(object sender, CardReadEventArgs e);

    public class CardReader : System.ComponentModel.Component
    {
        // 컴포넌트 디자이너 변수입니다.
        private System.ComponentModel.IContainer components = null;
        TextBox TxtData = new TextBox();

        public CardReader()
		{
			// 이 호출은 컴포넌트 디자이너에 필요합니다.
			InitializeComponent();
			
			m_cardReader = new Cydevik.CardReader.CardReader();

		}
		public CardReader(System.ComponentModel.IContainer container)
		{
			///
			/// 필요한 경우 이 기능은 Windows.Forms 클래스 작성기 이며
			/// 이 지원에 필요합니다.
			///
			m_cardReader = new Cydevik.CardReader.CardReader();
			container.Add(this);
			InitializeComponent();
		}

		/// <summary> 
		/// 사용되는 모든 리소스를 정리합니다.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			//리더기가 열려 있다면 닫는다.
			Close();
			System.Threading.Thread.Sleep(100);
			this.m_cardReader = null;

			if( disposing )
			{
				if(components != null)
					components.Dispose();
				TxtData.Dispose();
			}
			base.Dispose( disposing );
		}

		#region 컴포넌트 디자이너에서 생성한 코드 
		private void InitializeComponent()
		{
		}
		
        #endregion

		#region ▣ 이벤트 델리게이터 설정

		public event CardReaderEventHandler CardRead;

		protected virtual void OnCardRead(CardReadEventArgs e)
		{
			if (CardRead != null)
				CardRead(this, e);
		} 

		// Read Callback Function
		private void Callback(uint arg,  string data)
        {
            // parameters >>
            //		arg		: callback arg
            //		data	: recognition code; return void.

			SetText(data);
        }
        
		#endregion

        public bool isOpen
        {
            get
            {
                return m_cardReader.IsOpened();
            }
        }

        /// <summary>
        ///     open device.
		///     기기를 연다. 
        /// </summary>
        /// <returns>
        ///      true ---> success
        ///		 true ---> 성공
        /// </returns>
        public bool Open()
		{
			if(m_cardReader.IsOpened()) return true;
			if(!m_cardReader.Open(0)) return false;
			Cydevik.CardReader.CardReaderCallbackFunc callback = new CardReaderCallbackFunc(Callback);
			m_cardReader.StartAsyncReadData(callback, 0);
            return true;
        }

        /// <summary>
        ///    close the device.
		///    닫기 장치. 
        /// </summary>
		public void Close()
		{
			if( this.m_cardReader != null )
			{
				if( !m_cardReader.IsOpened() ) return ;

				m_cardReader.StopAsyncReadData();

				if (m_cardReader.IsOpened())
					m_cardReader.Close();
			}
		}

        // UI 갱신을 쉽게 해주기 위해 Invoke을 한번 거침.
        /// <summary>
        /// sets the text of card data.
		/// 설정은 카드 데이터의 텍스트. 
        /// </summary>
        /// <param name="text"> input the card data string.
		/// 카드 데이터 스트링을 삽입할 수 있습니다. </param>
        public delegate void SetTextCallback(string text);
        private void SetText(string text)
        {
            if (TxtData.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetText);
                TxtData.Invoke(d, new object[] { text });
            }
            else
            {
                if (text != "")
				{
					TxtData.Text = text;
				

					CardReadEventArgs e = new CardReadEventArgs();
					e.RawData = text;
					// 트랙별 정보 추출
					string[] info;
					info = TxtData.Text.Split('\x0002');

					string strTrackData1 = "", strTrackData2 = "", strTrackData3 = "";
					for (int i = 0; i < info.Length; i++)
					{
						if (info[i].Trim() != "")
						{
							switch (info[i][0])
							{
								case '1':
									strTrackData1 = info[i];
									if (strTrackData1 != "")
										strTrackData1 = strTrackData1.Remove(0, 2);
									break;

								case '2':
									strTrackData2 = info[i];
									if (strTrackData2 != "")
										strTrackData2 = strTrackData2.Remove(0, 2);
									break;

								case '3':
									strTrackData3 = info[i];
									if (strTrackData3 != "")
									strTrackData3 = strTrackData3.Remove(0, 2);
									break;
							}
						}
					}
					e.TrackData1 = strTrackData1;
					e.TrackData2 = strTrackData2;
					e.TrackData3 = strTrackData3;

					OnCardRead(e);

                }
            }
        }
	
        /// <summary>
        ///    카드 리더의 속성. 
        /// </summary>
        private Cydevik.CardReader.CardReader m_cardReader;
	}

	/// <summary>
	/// CardReader 로부터 CardRead 이벤트의 데이터를 포함하는 클래스입니다.
	/// </summary>
	public class CardReadEventArgs: EventArgs
	{
		/// <summary>
		/// 마그네틱카드 정보를 파싱하기전의 원본데이터
		/// </summary>
		protected string  rawdata = "";
		/// <summary>
		///  1트랙에서 얻은 정보
		/// </summary>
		protected string  trackdata1 = "";
		/// <summary>
		///  2트랙에서 얻은 정보
		/// </summary>
		protected string  trackdata2 = "";
		/// <summary>
		///  3트랙에서 얻은 정보
		/// </summary>
		protected string  trackdata3 = "";

		/// <summary>  
		///		CardReadEventArgs을 초기화 합니다.
		/// </summary>
		public CardReadEventArgs()
		{
		}

		/// <summary>  
		///		마그네틱카드 정보를 파싱하기전의 원본데이터
		/// </summary>
		public string RawData
		{
			set
			{
				this.rawdata = value;
			}
			get
			{
				return this.rawdata;
			}
		}

		/// <summary>  
		///		마그네틱카드 정보의 1트랙 정보
		/// </summary>
		public string TrackData1
		{
			set
			{
				this.trackdata1 = value;
			}
			get
			{
				return this.trackdata1;
			}
		}

		/// <summary>  
		///		마그네틱카드 정보의 2트랙 정보
		/// </summary>
		public string TrackData2
		{
			set
			{
				this.trackdata2 = value;
			}
			get
			{
				return this.trackdata2;
			}
		}

		/// <summary>  
		///		마그네틱카드 정보의 3트랙 정보
		/// </summary>
		public string TrackData3
		{
			set
			{
				this.trackdata3 = value;
			}
			get
			{
				return this.trackdata3;
			}
		}
	}
}
