using ObviVik.Here.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObviVik.Here.Services
{
    /// <summary>
    /// Manages routing between two geographical points.
    /// </summary>
    public interface IHereRouteService
    {
        /// <summary>
        /// Calculates a route between a list of geographical points.
        /// </summary>
        /// <param name="wayPoints">The geographical points, sorted in the order to follow.</param>
        /// <param name="options">Options of the route.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        Task<(HereRoutingError routingError, HereRoute route)> CalculateRoute(List<HerePosition> wayPoints, HereRouteOptions options);

        /// <summary>
        /// Calculates a route between two geographical points.
        /// </summary>
        /// <param name="source">The source point.</param>
        /// <param name="destination">The destination point.</param>
        /// <param name="options">Options of the route.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        Task<(HereRoutingError routingError, HereRoute route)> CalculateRoute(HerePosition source, HerePosition destination, HereRouteOptions options);

        /// <summary>
        /// Matches a route from a given list of way points.
        /// </summary>
        /// <param name="wayPoints">All the way points with associated timestamp.</param>
        /// <param name="options">Route options.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains the calculated route and a routing error (if any).</returns>
        Task<(HereRoutingError routingError, HereRoute route)> MatchRoute(List<(HerePosition position, DateTime timestamp)> wayPoints, HereRouteOptions options);

        /// <summary>
        /// Calculates all the possibles routes between two geographical points.
        /// </summary>
        /// <param name="source">The source point.</param>
        /// <param name="destination">The destination point</param>
        /// <param name="options">Options of the routes.This parameter may be left for implementation to choose.</param>
        /// <returns>A task that represents the asynchronous calculation operation.
        /// The task result contains a list of calculated route and a routing error for each route (if any).</returns>
        Task<List<(HereRoutingError routingError, HereRoute route)>> CalculateRoutes(HerePosition source, HerePosition destination, List<HereRouteOptions> options);
    }
}
