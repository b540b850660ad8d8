/*
 * Web service shell with no web methods; its only logic is Dispose, which disposes the designer
 * container when disposing is true and the container exists, then calls the base class.
 */
using System.ComponentModel;
using System.Web;
using System.Web.Services;

namespace gbookmdb
{
	/// <summary>
	/// Service1 的摘要说明。
	/// </summary>
	public class Service1 : System.Web.Services.WebService
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Service1()
		{
			//CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
			InitializeComponent();
		}

		#region 组件设计器生成的代码 
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// CODEGEN: 此过程是 Web 服务设计器所必需的
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

	}
}
