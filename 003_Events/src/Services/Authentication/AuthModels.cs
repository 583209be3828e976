using System.Collections.Generic;
using Newtonsoft.Json;

namespace Events.Services.Authentication
{

	/// <summary>
	/// The user list comes inside a "response" wrapper.
	/// </summary>
	public class VKAuthResponse
	{
		public List<VKUser> Response { get; set; }
	}

	/// <summary>
	/// Даные, которые приходят из Вконтакте
	/// </summary>
	public class VKUser : IAuthUser
	{
		/// <summary>
		///Id вк
		/// </summary>
		public string Id { get; set; }
		/// <summary>
		/// Имя
		/// </summary>
		[JsonProperty(PropertyName = "first_name")]
		public string FirstName { get; set; }

		/// <summary>
		/// Фамилия
		/// </summary>
		[JsonProperty(PropertyName = "last_name")]
		public string LastName { get; set; }
	}

	/// <summary>
	/// Field names follow the Google user info JSON, with given_name and family_name.
	/// </summary>
	public class GooglePlusUser : IAuthUser
	{
		/// <summary>
		/// ID гугл плюс
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		/// <summary>
		/// Имя
		/// </summary>
		[JsonProperty(PropertyName = "given_name")]
		public string FirstName { get; set; }

		/// <summary>
		/// Фамилия
		/// </summary>
		[JsonProperty(PropertyName = "family_name")]
		public string LastName { get; set; }
	}


	/// <summary>
	/// Фейсбук юзер
	/// </summary>
	public class FacebookUser : IAuthUser
	{
		/// <summary>
		///Id фейсбук
		/// </summary>
		[JsonProperty(PropertyName = "id")]
		public string Id { get; set; }
		/// <summary>
		/// Имя
		/// </summary>
		[JsonProperty(PropertyName = "first_name")]
		public string FirstName { get; set; }

		/// <summary>
		/// Фамилия
		/// </summary>
		[JsonProperty(PropertyName = "last_name")]
		public string LastName { get; set; }
	}
}
