-- Poll schema, as the SQL in Components/Poll.cs reads it, with one sample topic of three answers.
CREATE TABLE POLLtopic (ID INTEGER PRIMARY KEY, [Name] TEXT NOT NULL, Description TEXT NOT NULL);
CREATE TABLE POLLquestion (ID INTEGER PRIMARY KEY, POLLtopicID INTEGER NOT NULL REFERENCES POLLtopic(ID), Question TEXT NOT NULL);
CREATE TABLE POLLhit (ID INTEGER PRIMARY KEY AUTOINCREMENT, POLLquestionID INTEGER NOT NULL REFERENCES POLLquestion(ID), IPaddress TEXT);
INSERT INTO POLLtopic (ID, [Name], Description) VALUES (1, 'Favourite season', 'Which season do you like best?');
INSERT INTO POLLquestion (ID, POLLtopicID, Question) VALUES (1, 1, 'Spring');
INSERT INTO POLLquestion (ID, POLLtopicID, Question) VALUES (2, 1, 'Summer');
INSERT INTO POLLquestion (ID, POLLtopicID, Question) VALUES (3, 1, 'Winter');
