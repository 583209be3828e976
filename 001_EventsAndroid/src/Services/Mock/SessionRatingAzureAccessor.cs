/*
 * Reads and writes session ratings in Azure Mobile Services tables. Saving updates the row found
 * by id or inserts a new one. The two reads filter by session id and return the last matching row.
 * WebExceptions are logged as warnings. They are rethrown on save and become a null result on
 * reads.
 */
using System.Linq;
using System.Threading.Tasks;
using Events.Data.Domain.Entities;
using Events.DAL.Accessors.Interface;
using Events.IOC;
using Events.Logging;

using System;
using System.Collections.Generic;
using System.Net;
using Events.Android.Azure;
using Microsoft.WindowsAzure.MobileServices;

namespace Events.Android.Services.Mock
{
	[Implementation(Scope = Scope.Transient, Lazy = true)]
	internal sealed class SessionRatingAzureAccessor : ISessionRatingAccessor
	{
		private readonly ILogger _logger;
		private readonly AzureServices _azureServices;

		public SessionRatingAzureAccessor(AzureServices azureServices, ILogger logger)
		{
			_azureServices = azureServices;
			_logger = logger;
		}

		async Task ISessionRatingAccessor.SaveOrUpdateAsync(SessionRating rating)
		{
			var myTable = _azureServices.GetTable<SessionRating>();
			bool saved = false;

			try
			{
				// An update happens only when the id is non-empty and the lookup returns a row. An
				// empty id or a null lookup result falls through to insert.
				if (!string.IsNullOrEmpty(rating.Id))
				{
					var oldRating = await myTable.LookupAsync(rating.Id).ConfigureAwait(false);
					if (oldRating != null)
					{
						await myTable.UpdateAsync(rating).ConfigureAwait(false);
						saved = true;
					}
				}

				if (!saved)
					await myTable.InsertAsync(rating).ConfigureAwait(false);
			}
			catch (WebException ex)
			{
				// The exception is rethrown after logging so the caller still sees the failure.
				// Other exception types are not caught here.
				_logger.Warning("Failed to save rating. Rating: {0}, ex {1}", rating, ex.Message);
				throw;
			}
		}

		async Task<SessionRating> ISessionRatingAccessor.GetForCurrentUserByEventIdAsync(string userId, int reportId)
		{
			var myTable = _azureServices.GetTable<SessionRating>();
			
			var ratings = new List<SessionRating>();

			try
			{
				// The filter on both user id and session id is part of the table query, and the
				// matching rows are collected by ToListAsync.
				ratings = 
					(await myTable.Where(r => r.UserId == userId && r.SessionId == reportId).ToListAsync().ConfigureAwait(false));
			}
			catch (WebException ex)
			{
				_logger.Warning("Failed to get user rating. UserID: {0}, reportId: {1}, ex: {2}", userId, reportId, ex.Message);
				return null;
			}

			// When several rows match, the last one in the returned list wins. No match gives
			// null.
			return ratings.LastOrDefault();
		}

		async Task<SessionCalculatedRating> ISessionRatingAccessor.GetCalculatedRating(int reportId)
		{
			var myTable = _azureServices.GetTable<SessionCalculatedRating>();

			var ratings = new List<SessionCalculatedRating>();

			try
			{
				// Follows the same pattern as the per-user read, but filters by session id only.
				ratings = (await myTable.Where(r => r.SessionId == reportId).ToListAsync().ConfigureAwait(false));
			}
			catch (WebException ex)
			{
				_logger.Warning("Failed to get calculated rating: reportId: {0}, ex: {1}", reportId, ex.Message);
				return null;
			}

			return ratings.LastOrDefault();
		}
	}
}
