// Stand-in for the maker's content script. LorsaTec.Conduit fills in the placeholders; run in the
// wrapper page, it shows the slide, the tile position and the learner, and the slide from the CDN.
(function () {
  var lesson = {
    referer: '<^~:referer:~^>',
    pluginContext: '<^~:pluginContext:~^>',
    cdnHost: '<^~:cdnHost:~^>',
    packageType: '<^~:packageType:~^>',
    learnerId: '<^~:learnerId:~^>',
    learnerName: '<^~:learnerName:~^>',
    positionId: '<^~:positionId:~^>',
    positionType: '<^~:positionType:~^>',
    tilePosition: '<^~:tilePosition:~^>',
    libraryUploadId: '<^~:libraryUploadId:~^>',
    courseId: '<^~:courseId:~^>',
    versionId: '<^~:versionId:~^>',
    outlineId: '<^~:outlineId:~^>',
    clientId: '<^~:clientId:~^>',
    clientSecret: '<^~:clientSecret:~^>',
    lockdown: '<^~:lockdown:~^>'
  };

  function show(slide) {
    var div = document.getElementById('lesson');
    div.innerHTML = '';
    var lines = [
      'Slide ' + lesson.positionId + (slide ? ': ' + slide.title : ''),
      lesson.tilePosition ? 'Tile at position ' + lesson.tilePosition : 'Whole slide',
      'Learner ' + lesson.learnerName + ' (' + lesson.learnerId + ')',
      slide ? slide.text : 'The slide could not be loaded.'
    ];
    for (var i = 0; i < lines.length; i++) {
      var p = document.createElement('p');
      p.appendChild(document.createTextNode(lines[i]));
      div.appendChild(p);
    }
  }

  var request = new XMLHttpRequest();
  request.open('GET', lesson.cdnHost + '/versions/' + lesson.versionId + '/slides/' + encodeURIComponent(lesson.positionId));
  request.onload = function () { show(request.status === 200 ? JSON.parse(request.responseText) : null); };
  request.onerror = function () { show(null); };
  request.send();
})();
